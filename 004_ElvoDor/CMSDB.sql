-- The CMS database. Names are quoted: the SQL Server stand-in sends them as LINQ to SQL maps them.
CREATE TABLE "Website" (
    "ID" serial PRIMARY KEY,
    "TemplateFolder" varchar(200) NOT NULL,
    "TemplateMainFile" varchar(200) NOT NULL,
    "ProductionFilePath" varchar(500)
);

CREATE TABLE "Usr" (
    "ID" serial PRIMARY KEY,
    "Username" varchar(100) NOT NULL UNIQUE,
    "WebsiteID" int REFERENCES "Website" ("ID")
);

CREATE TABLE "Page" (
    "ID" serial PRIMARY KEY,
    "WebsiteID" int REFERENCES "Website" ("ID"),
    "ParentPageID" int REFERENCES "Page" ("ID"),
    "Position" int NOT NULL DEFAULT 0,
    "Title" varchar(200) NOT NULL,
    "Url" varchar(500) NOT NULL,
    "Folder" varchar(200),
    "FullUrl" varchar(500),
    "InMenu" boolean NOT NULL DEFAULT true,
    "Keywords" varchar(500),
    "Description" varchar(1000)
);

CREATE TABLE "Content" (
    "ID" serial PRIMARY KEY,
    "PageID" int NOT NULL REFERENCES "Page" ("ID"),
    "Title" varchar(200) NOT NULL,
    "Html" text NOT NULL,
    "ElementMatchCriteria" varchar(200) NOT NULL,
    "AttributeToMatch" varchar(100)
);

CREATE TABLE "Menu" (
    "ID" serial PRIMARY KEY,
    "WebsiteID" int REFERENCES "Website" ("ID"),
    "ElementMatchCriteria" varchar(200) NOT NULL,
    "AttributeToMatch" varchar(100),
    "StartLevel" int,
    "EndLevel" int
);
