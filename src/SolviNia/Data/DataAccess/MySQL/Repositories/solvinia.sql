-- SolviNia MySQL schema: the tables and columns the raw MySQL repositories and their mappers use.
CREATE DATABASE IF NOT EXISTS solvinia CHARACTER SET utf8mb4;
USE solvinia;

CREATE TABLE IF NOT EXISTS Company (
    CompanyID INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255) NOT NULL,
    Email VARCHAR(255) NOT NULL,
    ImportFileLocate VARCHAR(255) NOT NULL,
    SMTPAddress VARCHAR(255) NOT NULL,
    SMTPUsername VARCHAR(255) NOT NULL,
    SMTPPassword VARCHAR(255) NOT NULL,
    SMTPPort INT NOT NULL,
    SMTPSsl TINYINT(1) NOT NULL,
    EmailDisclaimer TEXT NOT NULL,
    MilkHaulier SMALLINT NOT NULL,
    WebAddress VARCHAR(255) NOT NULL,
    WebUsername VARCHAR(255) NOT NULL,
    WebPassword VARCHAR(255) NOT NULL,
    WebAddressVerified TINYINT(1) NOT NULL,
    EmailVerified TINYINT(1) NOT NULL,
    IncludeWorkEmail TINYINT(1) NOT NULL,
    WorkEmail VARCHAR(255) NOT NULL,
    ReloadUpdateAddress VARCHAR(255) NOT NULL,
    ReloadUpdateUsername VARCHAR(255) NOT NULL,
    ReloadUpdatePassword VARCHAR(255) NOT NULL,
    ReloadUpdateAddressVerified TINYINT(1) NOT NULL,
    PRIMARY KEY (CompanyID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Customers (
    CustomerID INT NOT NULL AUTO_INCREMENT,
    CustNumber SMALLINT NOT NULL,
    CustName VARCHAR(255) NOT NULL,
    CustIsDeleted TINYINT(1) NOT NULL,
    PRIMARY KEY (CustomerID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Depots (
    DepotID INT NOT NULL AUTO_INCREMENT,
    Number INT NOT NULL,
    Name VARCHAR(255) NOT NULL,
    Email VARCHAR(255) NOT NULL,
    IsDeleted TINYINT(1) NOT NULL,
    PRIMARY KEY (DepotID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS ErrorCodes (
    ErrorCodeID INT NOT NULL AUTO_INCREMENT,
    ErrorNumber INT NOT NULL,
    ErrorCodeDescription VARCHAR(255) NOT NULL,
    IsDeleted TINYINT(1) NOT NULL,
    PRIMARY KEY (ErrorCodeID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Hauliers (
    HaulierID INT NOT NULL AUTO_INCREMENT,
    HaulierName VARCHAR(255) NOT NULL,
    HaulierIsDeleted TINYINT(1) NOT NULL,
    PRIMARY KEY (HaulierID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Trucks (
    TruckID INT NOT NULL AUTO_INCREMENT,
    TankerIdNumber SMALLINT NOT NULL,
    RegNumber VARCHAR(50) NOT NULL,
    IsDeleted TINYINT(1) NOT NULL,
    PRIMARY KEY (TruckID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Vessels (
    VesselID INT NOT NULL AUTO_INCREMENT,
    TransshipTankerId SMALLINT NOT NULL,
    VesselName VARCHAR(255) NOT NULL,
    VesselCapacity SMALLINT NOT NULL,
    IsDeleted TINYINT(1) NOT NULL,
    PRIMARY KEY (VesselID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Users (
    UserID INT NOT NULL AUTO_INCREMENT,
    FirstName VARCHAR(255) NOT NULL,
    LastName VARCHAR(255) NOT NULL,
    Email VARCHAR(255) NOT NULL,
    Password VARCHAR(255) NOT NULL,
    PasswordHint VARCHAR(255) NOT NULL,
    IsDeleted TINYINT(1) NOT NULL,
    PRIMARY KEY (UserID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS TourRequests (
    TourRequestID INT NOT NULL AUTO_INCREMENT,
    ProcessStatus SMALLINT NOT NULL,
    CSVFilename VARCHAR(255) NOT NULL,
    HaulierNumber VARCHAR(50) NOT NULL,
    QualfHaulier VARCHAR(50) NOT NULL,
    OrganisationNumber VARCHAR(50) NOT NULL,
    QualfOrganisation VARCHAR(50) NOT NULL,
    BillingDate DATETIME NOT NULL,
    RegNumber VARCHAR(50) NOT NULL,
    TankerIdNumber VARCHAR(50) NOT NULL,
    DepotID INT NOT NULL,
    PRIMARY KEY (TourRequestID),
    KEY (DepotID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Routes (
    RouteID INT NOT NULL AUTO_INCREMENT,
    LoadNumber INT NOT NULL,
    LoadStartDate DATETIME NOT NULL,
    TripNo INT NOT NULL,
    QualfTrip VARCHAR(50) NOT NULL,
    RouteNumber INT NOT NULL,
    QualfRoute VARCHAR(50) NOT NULL,
    ProductNo VARCHAR(50) NOT NULL,
    QualfProduct VARCHAR(50) NOT NULL,
    TourRequestID INT NOT NULL,
    PRIMARY KEY (RouteID),
    KEY (TourRequestID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Unloads (
    UnloadID INT NOT NULL AUTO_INCREMENT,
    LoadNumber INT NOT NULL,
    LoadStartDate DATETIME NOT NULL,
    UnloadStartDate DATETIME NOT NULL,
    UnloadFinishDate DATETIME NOT NULL,
    ReceiverIsExternal TINYINT(1) NOT NULL,
    RecievingCustNo INT NOT NULL,
    TransshipVesselId VARCHAR(50) NOT NULL,
    QualfTransshipVesselId VARCHAR(50) NOT NULL,
    TransshipVesselRegNo VARCHAR(50) NOT NULL,
    TransshipSiteNo INT NOT NULL,
    QualfTransShip VARCHAR(50) NOT NULL,
    UnloadTemp DECIMAL(18,2) NOT NULL,
    UnloadLitres DECIMAL(18,2) NOT NULL,
    PartOrFullUnload VARCHAR(50) NOT NULL,
    WeighbridgeLitres DECIMAL(18,2) NOT NULL,
    ProductNo VARCHAR(50) NOT NULL,
    QualfProduct VARCHAR(50) NOT NULL,
    UnloadFlags SMALLINT NOT NULL,
    UpdateRecord TINYINT(1) NOT NULL,
    Route INT NOT NULL,
    Delivery DATETIME NOT NULL,
    AcceptedLitres DECIMAL(18,2) NOT NULL,
    TourRequestID INT NOT NULL,
    VesselID INT NULL,
    HaulierID INT NULL,
    CustomerID INT NULL,
    PRIMARY KEY (UnloadID),
    KEY (TourRequestID),
    KEY (VesselID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS OrgReloadInfos (
    OrgReloadInfoID INT NOT NULL AUTO_INCREMENT,
    ReloadVehicleRegNumber VARCHAR(50) NOT NULL,
    ReloadVehicleIdNumber VARCHAR(50) NOT NULL,
    ReloadId INT NOT NULL,
    PRIMARY KEY (OrgReloadInfoID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
