#!/usr/bin/env bash
# Starts MigrateToEnterpriseRx as users run it, from inside a PPART folder laid out as an application server has it:
# the program's build output, the Updater stand-in and its config in PPART/Updater, and a copy of the sample
# Clearinghouse file. A second start on the same folder keeps MigrationRollback.txt, the Updater config and the
# Clearinghouse file. Usage: bash stubs/start.sh PPART_FOLDER
set -euo pipefail
stubs=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$1/Updater"
ppart=$(cd "$1" && pwd)
dotnet build "$stubs/../src/MigrateToEnterpriseRx/MigrateToEnterpriseRx/MigrateToEnterpriseRx.csproj" -v q -nologo -o "$ppart"
dotnet build "$stubs/Updater/PMSI.Installer.Updater.Manager.csproj" -v q -nologo
cp "$stubs/Updater/bin/Debug/net48/PMSI.Installer.Updater.Manager.exe" "$ppart/Updater/"
cp -n "$stubs/Updater/bin/Debug/net48/PMSI.Installer.Updater.Manager.exe.config" "$ppart/Updater/"
cp -n "$stubs/Clearinghouse.xml" "$ppart/"
export PPART_PATH="$ppart" EPCS_CLEARINGHOUSE="$ppart/Clearinghouse.xml"
cd "$ppart"
exec mono MigrateToEnterpriseRx.exe
