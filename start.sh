#!/usr/bin/env bash
# Starts the program on this machine: PostgreSQL, the SQL Server stand-in (stubs/SqlServer), the site on
# fastcgi-mono-server4 and nginx in front of it. With --fresh it first makes a new database from
# db/schema.sql and runs the schema-update pages once. Prints the address of Login.aspx.
set -euo pipefail
ROOT=$(cd "$(dirname "$0")" && pwd)
RUN=$ROOT/.run
SITE_PORT=${SITE_PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
SQL_PORT=${SQL_PORT:-1433}
DB_NAME=${DB_NAME:-backend}
export PG_CONN=${PG_CONN:-Host=/var/run/postgresql;Username=backend;Password=backend;Database=$DB_NAME}
export MONO_IOMAP=all
mkdir -p "$RUN" "$ROOT/web/ZippedFiles"
wait_port() { for _ in $(seq 1 120); do (echo > /dev/tcp/127.0.0.1/$1) 2>/dev/null && return 0; sleep 0.5; done; echo "port $1 did not open" >&2; return 1; }

# PostgreSQL, with the stand-in's role and database.
PGVER=$(ls /etc/postgresql | sort -n | tail -1)
pg_ctlcluster "$PGVER" main start 2>/dev/null || true
HBA=/etc/postgresql/$PGVER/main/pg_hba.conf
if ! grep -q "^local all backend scram-sha-256" "$HBA"; then
  sed -i '0,/^local/s//local all backend scram-sha-256\n&/' "$HBA"
  pg_ctlcluster "$PGVER" main reload
fi
for _ in $(seq 1 60); do pg_isready -q && break; sleep 0.5; done
su postgres -c "psql -tAc \"SELECT 1 FROM pg_roles WHERE rolname='backend'\"" | grep -q 1 ||
  su postgres -c "psql -qc \"CREATE ROLE backend LOGIN SUPERUSER PASSWORD 'backend'\""
FRESH=0
if [ "${1:-}" = "--fresh" ] || ! su postgres -c "psql -tAc \"SELECT 1 FROM pg_database WHERE datname='$DB_NAME'\"" | grep -q 1; then
  FRESH=1
  su postgres -c "psql -qc 'DROP DATABASE IF EXISTS $DB_NAME WITH (FORCE)'"
  su postgres -c "psql -qc 'CREATE DATABASE $DB_NAME OWNER backend'"
fi

# Build the stand-in (stopped first, so that a new build is the one started) and the site.
pkill -f "$RUN/sqlserver/SqlServer.dll --port" 2>/dev/null || true
dotnet build "$ROOT/stubs/SqlServer/SqlServer.csproj" -c Release -v q -nologo -o "$RUN/sqlserver" >/dev/null
dotnet build "$ROOT/Backend.csproj" -v q -nologo >/dev/null

if [ $FRESH = 1 ]; then dotnet "$RUN/sqlserver/SqlServer.dll" --exec "$ROOT/db/schema.sql"; fi
nohup dotnet "$RUN/sqlserver/SqlServer.dll" --port "$SQL_PORT" > "$RUN/sqlserver.log" 2>&1 &
wait_port "$SQL_PORT"

# The site: fastcgi-mono-server4 behind nginx.
pkill -f "fastcgi-mono-server4.exe /applications=/:$ROOT/web " 2>/dev/null && while pgrep -f "fastcgi-mono-server4.exe /applications=/:$ROOT/web " >/dev/null; do sleep 0.2; done || true
[ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null || true
sleep 0.5
nohup fastcgi-mono-server4 /applications=/:"$ROOT/web" /socket=tcp:127.0.0.1:$FCGI_PORT /logfile="$RUN/fastcgi.log" /printlog=True > "$RUN/fastcgi.out" 2>&1 &
wait_port "$FCGI_PORT"
sed -e "s#@RUN@#$RUN#g" -e "s#@WEB@#$ROOT/web#g" -e "s#@SITE_PORT@#$SITE_PORT#g" -e "s#@FCGI_PORT@#$FCGI_PORT#g" \
  "$ROOT/host/nginx.conf" > "$RUN/nginx.conf"
nginx -c "$RUN/nginx.conf"
wait_port "$SITE_PORT"

if [ $FRESH = 1 ]; then python3 "$ROOT/db/updates.py" "http://127.0.0.1:$SITE_PORT"; fi
echo "Login: http://127.0.0.1:$SITE_PORT/Login.aspx"
