#!/usr/bin/env bash
# Creates the shop's PostgreSQL database from scratch: drops and recreates role and database
# `eshop` (password `eshop`, search_path dbo), creates schema dbo, then loads schema.sql and
# data.sql as eshop over TCP. Run as root while the 15/main cluster runs; safe to rerun.
set -euo pipefail
cd "$(dirname "$0")"
PGPORT=${PGPORT:-5432}
export PGOPTIONS='-c client_min_messages=warning'

as_postgres() { su postgres -c "psql -X -q -p $PGPORT -v ON_ERROR_STOP=1 -d $1"; }

as_postgres postgres <<'SQL'
DROP DATABASE IF EXISTS eshop WITH (FORCE);
DROP ROLE IF EXISTS eshop;
CREATE ROLE eshop LOGIN PASSWORD 'eshop';
ALTER ROLE eshop SET search_path = dbo, public;
CREATE DATABASE eshop OWNER eshop ENCODING 'UTF8' LOCALE 'C.UTF-8' TEMPLATE template0;
SQL
as_postgres eshop <<<'CREATE SCHEMA dbo AUTHORIZATION eshop;'

PGPASSWORD=eshop PGCLIENTENCODING=UTF8 psql -X -q -v ON_ERROR_STOP=1 -o /dev/null \
    -h 127.0.0.1 -p "$PGPORT" -U eshop -d eshop -f schema.sql -f data.sql
echo "database eshop created"
