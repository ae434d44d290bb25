-- A sample website for the user "editor" (whose password the membership stand-in's config holds),
-- rendered from templates/basic; its assets go in assets/1/.
INSERT INTO "Website" ("TemplateFolder", "TemplateMainFile", "ProductionFilePath") VALUES ('basic', 'index.htm', '/tmp/elvodor-production/1');
INSERT INTO "Usr" ("Username", "WebsiteID") VALUES ('editor', 1);
INSERT INTO "Page" ("WebsiteID", "ParentPageID", "Position", "Title", "Url", "Folder") VALUES
    (1, NULL, 1, 'Home', 'index.htm', 'home'),
    (1, NULL, 2, 'About', 'about.htm', 'about'),
    (1, 2, 1, 'Team', 'team.htm', 'team'),
    (1, 3, 1, 'Founders', 'founders.htm', NULL),
    (1, 2, 2, 'History', 'history.htm', NULL),
    (1, NULL, 3, 'Elsewhere', 'http://www.example.org/', NULL);
INSERT INTO "Content" ("PageID", "Title", "Html", "ElementMatchCriteria", "AttributeToMatch") VALUES
    (1, 'Welcome', '<p>Welcome home.</p>', 'main', NULL),
    (2, 'About us', '<p>About us.</p>', 'main', NULL),
    (3, 'The team', '<p>Our team.</p>', 'main', NULL),
    (3, 'Team note', '<p>Hiring.</p>', 'note', 'class');
INSERT INTO "Menu" ("WebsiteID", "ElementMatchCriteria", "AttributeToMatch", "StartLevel", "EndLevel") VALUES
    (1, 'menu', NULL, NULL, 2),
    (1, 'submenu', 'class', 2, 2);
