-- settings.db of the backup client: the account it signs in with, and whether backups are paused.
CREATE TABLE mysettings (uname TEXT, password TEXT, encryption TEXT, backupdisabled INTEGER NOT NULL DEFAULT 0);
