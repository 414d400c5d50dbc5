#!/bin/bash
# Stands in for Tally: starts the Tally stand-in on 127.0.0.1:<port> (default 9000).
# Makes sure MariaDB runs, reloads the demo company from seed.sql into database TallyUser,
# writes the ODBC DSNs TallyODBC64_<port> and TallyODBC_<port> into odbc.ini next to this script,
# builds the stand-in if needed, (re)starts it in the background and waits until it answers.
# The program's process needs:  export ODBCINI=<this directory>/odbc.ini
set -e
PORT="${1:-${TALLY_PORT:-9000}}"
DIR="$(cd "$(dirname "$0")" && pwd)"
RUN="$DIR/run"
EXE="$DIR/bin/Debug/net48/TallyStub.exe"
mkdir -p "$RUN"
# one start at a time on this machine (tests of several trees share MariaDB and the database)
exec 9>"${TMPDIR:-/tmp}/tally-stand-in.lock"
flock -w 60 9 || echo "start.sh: lock still held after 60 s, going on" >&2

# 1. MariaDB (no systemd needed: init script, else mysqld_safe)
if ! mysqladmin ping >/dev/null 2>&1; then
    [ -d /var/lib/mysql/mysql ] || mariadb-install-db --user=mysql >/dev/null
    service mariadb start >/dev/null 2>&1 9>&- || true
    if ! mysqladmin ping >/dev/null 2>&1; then
        mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld 2>/dev/null || true
        (setsid mysqld_safe >/dev/null 2>&1 < /dev/null 9>&- &)
    fi
    for _ in $(seq 1 60); do mysqladmin ping >/dev/null 2>&1 && break; sleep 0.5; done
fi
mysqladmin ping >/dev/null 2>&1 || { echo "start.sh: MariaDB is not running" >&2; exit 1; }

# 2. stop a stand-in already on this port, then a clean demo company and the DSN user
"$DIR/stop.sh" "$PORT" >/dev/null 2>&1 || true
# and one that another checkout started on this port
pkill -f "TallyStub.exe $PORT " && sleep 1 || true
mysql < "$DIR/seed.sql"
mysql -e "CREATE USER IF NOT EXISTS 'tallystub'@'localhost' IDENTIFIED BY 'tallystub';
          GRANT ALL PRIVILEGES ON TallyUser.* TO 'tallystub'@'localhost';"

# 3. odbc.ini: both DSNs of this port (sections of other ports are kept)
DRIVER="$(find /usr/lib /usr/lib64 /usr/local/lib -name libmaodbc.so 2>/dev/null | head -n 1)"
[ -n "$DRIVER" ] || DRIVER="$(sed -n 's/^Driver *= *//p' /etc/odbcinst.ini 2>/dev/null | grep maodbc | head -n 1)"
[ -n "$DRIVER" ] || { echo "start.sh: MariaDB ODBC driver (odbc-mariadb) not found" >&2; exit 1; }
SOCKET="$(mysql -Nse 'SELECT @@socket')"
INI="$DIR/odbc.ini"
[ -f "$INI" ] || echo "; Stands in for Tally: ODBC data sources of the Tally stand-in, written by start.sh" > "$INI"
awk -v a="[TallyODBC64_$PORT]" -v b="[TallyODBC_$PORT]" '/^\[/ { skip = ($0 == a || $0 == b) } !skip' "$INI" > "$INI.tmp"
for DSN in "TallyODBC64_$PORT" "TallyODBC_$PORT"; do
    printf '[%s]\nDescription=Tally stand-in, database TallyUser\nDriver=%s\nSERVER=localhost\nSOCKET=%s\nUSER=tallystub\nPASSWORD=tallystub\nDATABASE=TallyUser\n' \
        "$DSN" "$DRIVER" "$SOCKET" >> "$INI.tmp"
done
mv "$INI.tmp" "$INI"
export ODBCINI="$INI"

# 4. build when the exe is missing or older than a source file
if [ ! -f "$EXE" ] || [ -n "$(find "$DIR" -maxdepth 1 \( -name '*.cs' -o -name '*.csproj' \) -newer "$EXE")" ]; then
    dotnet build "$DIR/TallyStub.csproj" -nologo -v q >"$RUN/build.log" 2>&1 || { cat "$RUN/build.log" >&2; exit 1; }
fi

# 5. start in the background and wait until it answers
nohup mono "$EXE" "$PORT" "TallyODBC64_$PORT" >"$RUN/tallystub-$PORT.log" 2>&1 < /dev/null 9>&- &
echo $! > "$RUN/tallystub-$PORT.pid"
REQ='<ENVELOPE><HEADER><TALLYREQUEST>Export Data</TALLYREQUEST></HEADER><BODY><EXPORTDATA><REQUESTDESC><REPORTNAME>ListOfCompanies</REPORTNAME></REQUESTDESC></EXPORTDATA></BODY></ENVELOPE>'
for _ in $(seq 1 60); do
    if grep -q "listening on" "$RUN/tallystub-$PORT.log" &&
       curl -s -m 2 --data-binary "$REQ" "http://127.0.0.1:$PORT/" 2>/dev/null | grep -q '^<ENVELOPE>'; then
        echo "Tally stand-in on 127.0.0.1:$PORT (pid $(cat "$RUN/tallystub-$PORT.pid")); export ODBCINI=$INI"
        exit 0
    fi
    kill -0 "$(cat "$RUN/tallystub-$PORT.pid")" 2>/dev/null || break
    sleep 0.5
done
echo "start.sh: the stand-in did not answer on port $PORT; log:" >&2
cat "$RUN/tallystub-$PORT.log" >&2
exit 1
