#!/usr/bin/env bash
# Starts PostgreSQL 15 and (re)creates the BraleRix database with its schema and the stand-in's operators.
# Run as root (or a user that may act as postgres). Role brale/brale, database BraleRix on 127.0.0.1:5432.
set -euo pipefail
cd "$(dirname "$0")/.."
pg_ctlcluster 15 main start 2>/dev/null || true
as_pg() { su postgres -c "$1"; }
as_pg "psql -tAc \"SELECT 1 FROM pg_roles WHERE rolname='brale'\"" | grep -q 1 \
    || as_pg "psql -c \"CREATE ROLE brale LOGIN PASSWORD 'brale'\""
as_pg "dropdb --if-exists BraleRix"
as_pg "createdb -O brale BraleRix"
export PGPASSWORD=brale
for f in ca.PriveRen.BraleRix.DataAccess/Models/BraleRix.sql stubs/SqlServerOnPostgres/operators.sql; do
    psql -q -h 127.0.0.1 -U brale -d BraleRix -v ON_ERROR_STOP=1 -f "$f"
done
