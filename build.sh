#!/usr/bin/env bash
# Builds every project of the solution, then runs all the tests under Mono (and Xvfb, for the forms).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Backup.slnx -c Release
export MONO_IOMAP=all
# -noreset: Xvfb would otherwise reset when an early client leaves, refusing the forms that connect then;
# no app domain: Mono can hang unloading the tests' one
xvfb-run -a -s "-screen 0 1280x1024x24 -noreset" mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Release/net48/Tests.dll -appdomains denied
