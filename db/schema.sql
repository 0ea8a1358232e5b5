-- PostgreSQL schema of the back office: every table the data layer reads or writes.
-- Dates are timestamp; money, units, NAVs and rates are numeric.

DROP SCHEMA IF EXISTS public CASCADE;
CREATE SCHEMA public;

CREATE TABLE amc (
    amcid serial PRIMARY KEY,
    amcname text NOT NULL
);

CREATE TABLE fund (
    fundid serial PRIMARY KEY,
    amcid int REFERENCES amc,
    fundname text NOT NULL,
    fundcateid int,
    fundclasid int
);

CREATE TABLE holiday (
    holiid serial PRIMARY KEY,
    holidate timestamp NOT NULL,
    holiname text,
    fundid int
);

CREATE TABLE nav (
    fundid int NOT NULL,
    navdate timestamp NOT NULL,
    nav numeric NOT NULL,
    PRIMARY KEY (fundid, navdate)
);

CREATE TABLE letterhead (
    lettheadid serial PRIMARY KEY,
    lettheadname text NOT NULL,
    address text,
    phone text,
    email text
);

CREATE TABLE forms (
    formid serial PRIMARY KEY,
    formname text NOT NULL,
    amcid int,
    formpath text
);
