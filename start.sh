#!/usr/bin/env bash
# Builds the program, starts the Tally and cloud stand-ins from stubs/, and runs the program
# under Mono (under xvfb-run when there is no display). Its files go to $SOLVEVAN_DATA (.run/).
set -e
cd "$(dirname "$0")"
root=$PWD
data=${SOLVEVAN_DATA:-$root/.run}
dotnet build SolveVan.sln -nologo -v q
bash stubs/tally/start.sh 9000
bash stubs/server/start.sh 8090 "$data/server"
export Public="$data/public" public="$data/public" MONO_IOMAP=all
export SOLVEVAN_BASE_URL=http://127.0.0.1:8090/ ODBCINI="$root/stubs/tally/odbc.ini"
# The installer lays down the TCP kit that the first-run wizard unpacks; here a placeholder.
mkdir -p "$Public/Tallykit"
[ -f "$Public/Tallykit/TCP.zip" ] || [ -d "$Public/Tallykit/TCP" ] || python3 -c "import zipfile,sys; zipfile.ZipFile(sys.argv[1],'w').writestr('TCP/Tally.tcp','')" "$Public/Tallykit/TCP.zip"
cd src/bin/Debug/net48
if [ -n "$DISPLAY" ]; then exec mono SolveVan.exe; else exec xvfb-run -a mono SolveVan.exe; fi
