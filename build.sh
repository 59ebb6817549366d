#!/usr/bin/env bash
# Builds every project of the solution, then runs all the tests under Mono (and Xvfb, for the forms).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Backup.slnx -c Release
export MONO_IOMAP=all
xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Release/net48/Tests.dll
