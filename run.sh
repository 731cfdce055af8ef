#!/usr/bin/env bash
# Builds everything, starts the SQL Server stand-in (stubs/SqlServer) on a fresh database made from
# src/Registration.sql and example/SampleData.sql, runs the tests (./run.sh test, with a mail server on
# 127.0.0.1:25) or the example (./run.sh example), and stops the servers again.
set -euo pipefail
cd "$(dirname "$0")"
what=${1:-test}
port=${SQLSERVER_PORT:-14330}
packages=${NUGET_PACKAGES:-$HOME/.nuget/packages}
work=$(mktemp -d)
pids=()
stop() { for pid in "${pids[@]}"; do kill "$pid" 2>/dev/null || true; done; wait 2>/dev/null || true; rm -rf "$work"; }
trap stop EXIT

dotnet build stubs/SqlServer -o "$work/stub" -nologo -v q
case "$what" in
  test) dotnet build tests -nologo -v q ;;
  example) dotnet build example -nologo -v q ;;
  *) echo "usage: $0 [test|example]" >&2; exit 2 ;;
esac

dotnet "$work/stub/SqlServer.dll" "$port" "$work/registration.db" src/Registration.sql example/SampleData.sql &
pids+=($!)
for _ in $(seq 100); do (echo >"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.2; done
kill -0 "${pids[0]}"  # the stand-in is up, not another server on the port
connection="Data Source=127.0.0.1,$port;Initial Catalog=Registration;User ID=registration;Password=registration"

if [ "$what" = test ]; then
  /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:25 -c aiosmtpd.handlers.Mailbox "$work/mail" &
  pids+=($!)
  for _ in $(seq 100); do (echo >/dev/tcp/127.0.0.1/25) 2>/dev/null && break; sleep 0.2; done
  REGISTRATION_CONNECTION="$connection" REGISTRATION_MAILBOX="$work/mail" \
    mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/Tests.dll
else
  mono example/bin/Debug/net48/Example.exe "$connection"
fi
