-- Schema of the CAP database (SQLite). The DAL creates App_Data/cap.db from this file when it is missing.
-- Dates are stored as ISO text (yyyy-MM-dd, yyyy-MM-dd HH:mm:ss) so that they compare and sort.

CREATE TABLE tblDepartments (
    DepartmentId INTEGER PRIMARY KEY,
    DepartmentName TEXT NOT NULL,
    DepartmentCode TEXT
);

CREATE TABLE tblDesignations (
    DesignationId INTEGER PRIMARY KEY,
    Designation TEXT NOT NULL,
    DesignationType TEXT
);

CREATE TABLE tblEmployees (
    EmployeeId INTEGER PRIMARY KEY,
    EmployeeCode TEXT NOT NULL UNIQUE,
    EmployeeName TEXT NOT NULL,
    DepartmentId INTEGER REFERENCES tblDepartments(DepartmentId),
    DesignationId INTEGER REFERENCES tblDesignations(DesignationId),
    DOJ TEXT
);

-- A month's payslip per employee and its lines (Type E earning, D deduction, N gross master figure).
CREATE TABLE tblPaySlips (
    PaySlipId INTEGER PRIMARY KEY,
    PayMonth INTEGER NOT NULL,
    PayYear INTEGER NOT NULL,
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId)
);

CREATE TABLE tblPaySlipDetails (
    PaySlipId INTEGER NOT NULL REFERENCES tblPaySlips(PaySlipId),
    HeadName TEXT NOT NULL,
    Amount REAL NOT NULL,
    Type TEXT NOT NULL,
    SeqNo INTEGER NOT NULL
);
