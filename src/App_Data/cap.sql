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
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    EmpName TEXT,                  -- EmpName to NoOfDaysPaid: the salary statement's muster row of the month
    EmpType TEXT,                  -- T, N
    Department TEXT,               -- department code
    DOJ TEXT,                      -- dd/MM/yyyy
    Designation TEXT,
    LOPDays FLOAT NOT NULL DEFAULT 0,
    NoOfDaysPaid FLOAT NOT NULL DEFAULT 0
);

CREATE TABLE tblPaySlipDetails (
    PaySlipId INTEGER NOT NULL REFERENCES tblPaySlips(PaySlipId),
    HeadName TEXT NOT NULL,
    Amount FLOAT NOT NULL,
    Type TEXT NOT NULL,
    SeqNo INTEGER NOT NULL
);

-- Leaves: the leave rules of the designations and the monthly CL/SL/EL register.
-- The days of a leave type a designation is entitled to in a year.
CREATE TABLE tblLeaveRules (
    DesigId INTEGER NOT NULL REFERENCES tblDesignations(DesignationId),
    LId INTEGER NOT NULL REFERENCES tblLeaveTypes(LId),
    NoOfDays INT NOT NULL,
    PRIMARY KEY (DesigId, LId)
);

-- A month's (26th of the month before to the 25th) opening, credited, availed and closing CL, SL and EL per employee.
CREATE TABLE tblEmployeeMonthlyLeaves (
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    Month INT NOT NULL,
    Year INT NOT NULL,
    CLOpen FLOAT NOT NULL, SLOpen FLOAT NOT NULL, ELOpen FLOAT NOT NULL,
    CLCredit FLOAT NOT NULL, SLCredit FLOAT NOT NULL, ELCredit FLOAT NOT NULL,
    CLAvailed FLOAT NOT NULL, SLAvailed FLOAT NOT NULL, ELAvailed FLOAT NOT NULL,
    CLClosed FLOAT NOT NULL, SLClosed FLOAT NOT NULL, ELClosed FLOAT NOT NULL,
    PRIMARY KEY (EmployeeId, Month, Year)
);

-- Employee records: the package's screens, whose LinkPage is stored encrypted
-- (General.EncryptFromBase64String(page, "CHANGEME")), and the promotion history.
CREATE TABLE tblScreens (
    ScreenId INTEGER PRIMARY KEY,
    ScreenName TEXT NOT NULL,
    LinkPage TEXT NOT NULL
);

INSERT INTO tblScreens VALUES (56, 'Employee Master', 'aSit+5KOMWGnHiszi2L76fySRIPnFqeBi/HkK0Y1IWg=');   -- EmployeeMaster.aspx?scrid=56

-- An employee's promotion from PrevDesignation to PromoteTo (designation names) with effect from Wef.
CREATE TABLE tblEmployeePromotion (
    SerialNo INTEGER PRIMARY KEY,
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    PrevDesignation TEXT,
    PromoteTo TEXT NOT NULL,
    Wef DATETIME NOT NULL,
    InsertedBy INTEGER,
    InsertedOn DATETIME
);

-- Attendance download: the time of the newest punch taken from the attendance device, one row.
CREATE TABLE tblAttendanceDownload (
    LastDownloadDate DATETIME NOT NULL
);

-- Assignments: work an assignor (AssignedBy, a signed-in employee) gives to staff; the screen that creates them is in
-- another module. Attachments: the file name of the assignment's attachment under ~/Employee/Assignments/, '' for none.
CREATE TABLE tblAssignments (
    AID INTEGER PRIMARY KEY,
    AssignedBy INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    ADate DATETIME NOT NULL,
    Assignment TEXT NOT NULL,
    Attachments TEXT NOT NULL DEFAULT ''
);

-- The staff an assignment is given to, each with its status: o open, c closed.
CREATE TABLE tblAssignmentStaff (
    AID INTEGER NOT NULL REFERENCES tblAssignments(AID),
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    AStatus TEXT NOT NULL DEFAULT 'o',
    PRIMARY KEY (AID, EmployeeId)
);

-- An assignee's responses; RID is given by the page. Attachments: file names under ~/Employee/Responses/, comma-separated.
CREATE TABLE tblAssignmentResponses (
    RID INTEGER PRIMARY KEY,
    AID INTEGER NOT NULL REFERENCES tblAssignments(AID),
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    RDate DATETIME NOT NULL,
    Response TEXT NOT NULL,
    Attachments TEXT NOT NULL DEFAULT ''
);

-- The assignor's remarks on an assignee's work.
CREATE TABLE tblAssignmentRemarks (
    AID INTEGER NOT NULL REFERENCES tblAssignments(AID),
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    RDate DATETIME NOT NULL,
    Remarks TEXT NOT NULL
);

-- Courses taught: the courses, their branches and semesters, the departments that offer a course, and the course,
-- branch (0: the course has none) and semester each member of staff teaches.
CREATE TABLE tblCourses (
    CourseId INTEGER PRIMARY KEY,
    CourseName TEXT NOT NULL,
    CourseCode TEXT
);

CREATE TABLE tblBranches (
    BranchId INTEGER PRIMARY KEY,
    CourseId INTEGER NOT NULL REFERENCES tblCourses(CourseId),
    Branch TEXT NOT NULL
);

CREATE TABLE tblSemesters (
    SemesterId INTEGER PRIMARY KEY,
    CourseId INTEGER NOT NULL REFERENCES tblCourses(CourseId),
    SemesterName TEXT NOT NULL
);

CREATE TABLE tblDepartmentCourses (
    DepartmentId INTEGER NOT NULL REFERENCES tblDepartments(DepartmentId),
    CourseId INTEGER NOT NULL REFERENCES tblCourses(CourseId),
    PRIMARY KEY (DepartmentId, CourseId)
);

CREATE TABLE tblStaffCourses (
    SerialNo INTEGER PRIMARY KEY,
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    CourseId INTEGER NOT NULL REFERENCES tblCourses(CourseId),
    BranchId INTEGER NOT NULL DEFAULT 0,
    SemesterId INTEGER NOT NULL REFERENCES tblSemesters(SemesterId)
);

-- Additional work of faculty. WorkType: D department, C college, S society work; WorkPeriodType: P for the period
-- FDate to TDate, A for the year WorkYear.
CREATE TABLE tblFacultyAdditionalWork (
    SerialNo INTEGER PRIMARY KEY,
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    WorkType TEXT NOT NULL,
    WorkPeriodType TEXT NOT NULL,
    FDate DATETIME,
    TDate DATETIME,
    WorkYear INT,
    NameOfWork TEXT NOT NULL,
    WorkDescription TEXT
);

-- Attendance reports: permissions (time off within a working day) granted to staff, in minutes.
CREATE TABLE tblStaffPermissions (
    EmployeeId INTEGER NOT NULL REFERENCES tblEmployees(EmployeeId),
    PDate DATETIME NOT NULL,
    PermissionTime INT NOT NULL
);
