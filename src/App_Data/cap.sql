-- Schema of the CAP database (SQLite). The DAL creates App_Data/cap.db from this file when it is missing.
-- Dates are stored as ISO text (yyyy-MM-dd, yyyy-MM-dd HH:mm:ss) so that they compare and sort; columns
-- declared DATETIME come back as DateTime, INT as Int32, INTEGER as Int64, FLOAT as Double.

CREATE TABLE tblDepartments (
    DepartmentId INTEGER PRIMARY KEY,
    DepartmentName TEXT NOT NULL,
    DepartmentCode TEXT
);

CREATE TABLE tblDesignations (
    DesignationId INTEGER PRIMARY KEY,
    Designation TEXT NOT NULL,
    DesignationType TEXT,          -- T teaching, N non-teaching
    Hierarchy INTEGER
);

-- Status: P present, R relieved, T retired.
CREATE TABLE tblEmployees (
    EmployeeId INTEGER PRIMARY KEY,
    EmployeeCode TEXT NOT NULL UNIQUE,
    EmployeeName TEXT NOT NULL,
    ShortName TEXT,
    DepartmentId INTEGER REFERENCES tblDepartments(DepartmentId),
    DesignationId INTEGER REFERENCES tblDesignations(DesignationId),
    EmployeeType TEXT,             -- T teaching, N non-teaching
    Gender TEXT,                   -- M, F
    DOB DATETIME,
    DOJ DATETIME,
    Address TEXT,
    PhoneNo TEXT,
    MobileNo TEXT,
    EMailID TEXT,
    DeviceId TEXT,                 -- the employee's user id on the attendance device
    ShiftId INTEGER,
    MaritalStatus TEXT,
    MarriageDate DATETIME,
    BankName TEXT,
    AccountNo TEXT,
    PFNo TEXT,
    PAN TEXT,
    AdharCardNo TEXT,
    IFSCCode TEXT,
    RTGSNo TEXT,
    Religion TEXT,
    CategoryId INTEGER,
    CasteId INTEGER,
    Appointment TEXT,
    AppointmentType TEXT,
    FacultyType TEXT,
    PayScale TEXT,
    SalaryMode TEXT,
    BloodGroup TEXT,
    EmergencyContactNo TEXT,
    Status TEXT NOT NULL DEFAULT 'P',
    ResignedDate DATETIME
);

-- Castes: a category has ParentCasteId 0, a sub-caste the id of its category.
CREATE TABLE tblCastes (
    CasteId INTEGER PRIMARY KEY,
    CasteName TEXT NOT NULL,
    ParentCasteId INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE tblEmployeeQualifications (
    EmployeeId INTEGER PRIMARY KEY REFERENCES tblEmployees(EmployeeId),
    UGDegree TEXT,
    UGBranch TEXT,
    UGSubjectId INTEGER,
    UGPercent FLOAT,
    UGGrade TEXT,
    SSCBoard TEXT,
    SSCYop INTEGER,
    SSCPercent FLOAT,
    InterBoard TEXT,
    InterYop INTEGER,
    InterPercent FLOAT
);

-- Post-graduate (P) and other (O) qualifications.
CREATE TABLE tblEmployeeHigherQualifications (
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    SlNo INTEGER NOT NULL,
    QualificationType TEXT NOT NULL,
    Qualification TEXT,
    Specialisation TEXT,
    YOP INTEGER,
    Percentage TEXT,
    Grade TEXT,
    Remarks TEXT
);

CREATE TABLE tblEmployeeExperience (
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    SerialNo INTEGER NOT NULL,
    Institute TEXT,
    Designation TEXT,
    Experience FLOAT,
    SubjectsHandled TEXT,
    Remarks TEXT,
    TeachingExperience FLOAT,
    ResearchExperience FLOAT,
    Salary FLOAT,
    PayScale TEXT,
    PeriodFrom DATETIME,
    PeriodTo DATETIME
);

CREATE TABLE tblEmployeeFamily (
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    SerialNo INTEGER NOT NULL,
    MemberName TEXT,
    Relation TEXT,                 -- F father, M mother, ...
    Age FLOAT,
    InsuranceName TEXT,
    InsuranceNo TEXT,
    Aadhar TEXT,
    DOB DATETIME
);

-- Leaves. LType Y: the balance is carried into the next year; CheckEligibility Y: entitled by the leave rules.
CREATE TABLE tblLeaveTypes (
    LId INTEGER PRIMARY KEY,
    LName TEXT NOT NULL,
    LSName TEXT NOT NULL,
    LType TEXT,
    CheckEligibility TEXT
);

INSERT INTO tblLeaveTypes VALUES (1, 'Casual Leave', 'CL', 'N', 'Y'), (2, 'Sick Leave', 'SL', 'Y', 'Y'), (3, 'Earned Leave', 'EL', 'Y', 'Y'), (1000, 'Loss of Pay', 'LOP', 'N', 'N');

-- Leaves taken (applied in another module). IsHalfDay: F the first day is a half day, L the last, NULL full days.
CREATE TABLE tblStaffLeaves (
    LeaveAppId INTEGER PRIMARY KEY,
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    LeaveId INTEGER NOT NULL REFERENCES tblLeaveTypes(LId),
    LeaveFrom DATETIME NOT NULL,
    LeaveTo DATETIME NOT NULL,
    NoOfDays FLOAT NOT NULL,
    IsHalfDay TEXT
);

-- A year's opening (OL) and used (UL) leaves per employee and leave type.
CREATE TABLE tblEmployeeLeaves (
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    LId INTEGER NOT NULL REFERENCES tblLeaveTypes(LId),
    Year INTEGER NOT NULL,
    OL FLOAT NOT NULL DEFAULT 0,
    UL FLOAT NOT NULL DEFAULT 0,
    PRIMARY KEY (EmployeeId, LId, Year)
);

-- Attendance. checkinout holds the device's punches (Userid = tblEmployees.DeviceId; CheckType I in, O out).
CREATE TABLE checkinout (
    Userid TEXT NOT NULL,
    CheckTime DATETIME NOT NULL,
    CheckType TEXT,
    Sensorid TEXT,
    Checked INTEGER
);

-- Working hours of a shift per day of the week (DayId 0 = Sunday); Duration: hours of a full day.
CREATE TABLE tblShifts (
    ShiftId INTEGER NOT NULL,
    DayId INTEGER NOT NULL,
    OnDutyTime TEXT NOT NULL,      -- HH:mm
    OffDutyTime TEXT NOT NULL,
    LateInAllowance INT NOT NULL DEFAULT 0,   -- minutes
    Duration INT NOT NULL,
    PRIMARY KEY (ShiftId, DayId)
);

CREATE TABLE tblHolidays (
    HolidayDate DATETIME NOT NULL,
    ToDate DATETIME NOT NULL,
    Description TEXT
);

-- Loss of pay days.
CREATE TABLE tblLOPStaff (
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    LOPDate DATETIME NOT NULL,
    NoOfDays FLOAT NOT NULL
);

-- Employees excused from attendance for a period (RelaxDays > 0: counted present).
CREATE TABLE tblAttendanceRelaxation (
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    FromDate DATETIME NOT NULL,
    ToDate DATETIME NOT NULL,
    RelaxDays FLOAT NOT NULL
);

-- Payroll. Earning heads (BASIC, AGP, percentage heads) and each employee's amount or percent of basic.
CREATE TABLE tblSalaryHeads (
    SalaryHeadId INTEGER PRIMARY KEY,
    HeadName TEXT NOT NULL,
    DisplayOrder INTEGER
);

INSERT INTO tblSalaryHeads VALUES (1, 'BASIC', 1), (2, 'DA', 3), (3, 'AGP', 2);

CREATE TABLE tblEmployeeEarnings (
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    SalaryHeadId INTEGER NOT NULL REFERENCES tblSalaryHeads(SalaryHeadId),
    Amount FLOAT NOT NULL DEFAULT 0,
    Percent FLOAT NOT NULL DEFAULT 0
);

-- Deduction heads; 1 to 3 are worked out from the slabs of tblDeductionMaster.
CREATE TABLE tblDeductionHeads (
    DeductionId INTEGER PRIMARY KEY,
    DeductionHead TEXT NOT NULL
);

INSERT INTO tblDeductionHeads VALUES (1, 'P.F'), (2, 'P.Tax'), (3, 'ESI');

CREATE TABLE tblEmployeeDeductions (
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    DeductionId INTEGER NOT NULL REFERENCES tblDeductionHeads(DeductionId),
    Amount FLOAT NOT NULL DEFAULT 0,
    Percent FLOAT NOT NULL DEFAULT 0,
    StartMonth DATETIME,
    EndMonth DATETIME
);

-- Deduction slabs: for a gross from AmtFrom to AmtTo, DedAmt or DedPerc of it.
CREATE TABLE tblDeductionMaster (
    Id INTEGER PRIMARY KEY,
    DeductionId INTEGER NOT NULL REFERENCES tblDeductionHeads(DeductionId),
    AmtFrom FLOAT NOT NULL,
    AmtTo FLOAT NOT NULL,
    DedAmt FLOAT NOT NULL DEFAULT 0,
    DedPerc FLOAT NOT NULL DEFAULT 0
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
    Amount FLOAT NOT NULL,
    Type TEXT NOT NULL,
    SeqNo INTEGER NOT NULL
);

-- Attendance reports: permissions (time off within a working day) granted to staff, in minutes.
CREATE TABLE tblStaffPermissions (
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    PDate DATETIME NOT NULL,
    PermissionTime INT NOT NULL
);
