-- The school database's calendar events, read through CalendarConfig.
CREATE TABLE CalendarConfig (
    Id serial PRIMARY KEY,
    SchoolCode varchar(20) NOT NULL,
    Title varchar(200) NOT NULL,
    Message text,
    BeginDate date NOT NULL,
    EndDate date NOT NULL,
    BeginTime timestamp NOT NULL,
    EndTime timestamp NOT NULL,
    MQ_Address varchar(200),
    City varchar(100),
    State varchar(50),
    Zip varchar(20)
);
