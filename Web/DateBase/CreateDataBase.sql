-- Creates the program's database; run in master. 007_PMSetup replaces the placeholder with the database name.
CREATE DATABASE "<<PMDB>>" ENCODING 'UTF8' TEMPLATE template0;
