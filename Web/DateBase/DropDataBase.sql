-- Drops the program's database; run in master. 007_PMSetup replaces the placeholder with the database name.
DROP DATABASE IF EXISTS "<<PMDB>>" WITH (FORCE);
