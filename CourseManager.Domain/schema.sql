-- The MariaDB schema behind the DB2 stand-in: the database is the Schema setting, ADMINISTRATOR.
-- Loading it again keeps the tables and their rows.
CREATE DATABASE IF NOT EXISTS ADMINISTRATOR;

CREATE TABLE IF NOT EXISTS ADMINISTRATOR.Instructor (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(100),
    LastName VARCHAR(100),
    Telephone VARCHAR(50),
    Cellphone VARCHAR(50),
    Address VARCHAR(200),
    Email VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS ADMINISTRATOR.Course (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(100),
    Description VARCHAR(500),
    Duration INT,
    InstructorId INT,
    StartDate DATETIME,
    EndDate DATETIME
);

CREATE TABLE IF NOT EXISTS ADMINISTRATOR.Student (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(100),
    LastName VARCHAR(100),
    Telephone VARCHAR(50),
    Cellphone VARCHAR(50),
    Email VARCHAR(100),
    Address VARCHAR(200),
    Position VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS ADMINISTRATOR.Interest (
    IdStudent INT,
    Interest VARCHAR(100)
);

CREATE USER IF NOT EXISTS 'coursemanager'@'localhost' IDENTIFIED BY 'coursemanager';
GRANT ALL PRIVILEGES ON ADMINISTRATOR.* TO 'coursemanager'@'localhost';
