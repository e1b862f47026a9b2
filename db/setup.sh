#!/bin/bash
# Starts the PostgreSQL 15 cluster and makes the role, database, tables and seed rows of
# UID02186A where they are missing (db/schema.sql and db/seed.sql load them anew by hand).
set -e
cd "$(dirname "$0")"
# A killed server can leave its socket lock naming a PID that still exists (a zombie): drop it and try again.
pg_ctlcluster 15 main start 2>/dev/null || pg_ctlcluster 15 main status >/dev/null ||
	{ rm -f /var/run/postgresql/.s.PGSQL.5432.lock; pg_ctlcluster 15 main start; }
as_postgres() { su postgres -c "psql -tAc \"$1\""; }
[ "$(as_postgres "SELECT 1 FROM pg_roles WHERE rolname = 'uid02186a'")" = 1 ] || as_postgres "CREATE ROLE uid02186a LOGIN PASSWORD 'uid02186a'"
[ "$(as_postgres "SELECT 1 FROM pg_database WHERE datname = 'uid02186a'")" = 1 ] || as_postgres "CREATE DATABASE uid02186a OWNER uid02186a"
export PGPASSWORD=uid02186a
db() { psql -h 127.0.0.1 -U uid02186a -d uid02186a -v ON_ERROR_STOP=1 -q "$@"; }
[ "$(db -tAc "SELECT to_regclass('zncsstbm') IS NOT NULL")" = t ] || db -f schema.sql -f seed.sql
