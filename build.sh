#!/usr/bin/env bash
# ./build.sh                 builds PrilaDex.sln
# ./build.sh test            builds and runs the tests under Mono (and Xvfb); ends with "N passed, N failed"
# ./build.sh start NAME      starts a program: manufacturing, shell or terminal
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
cmd=${1:-build}
case "$cmd" in
  build)
    dotnet build PrilaDex.sln -nologo -v q -clp:NoSummary ;;
  test)
    dotnet build tests/PrilaDex.Tests/PrilaDex.Tests.csproj -nologo -v q -clp:NoSummary
    runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
    out=tests/PrilaDex.Tests/bin/Debug/net48
    set +e
    xvfb-run -a mono "$runner" "$out/PrilaDex.Tests.dll" -noshadow -parallel none -xml "$out/results.xml" | tee "$out/results.txt"
    rc=${PIPESTATUS[0]}
    set -e
    python3 - "$out/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find('assembly')
print(f"{int(a.get('passed'))} passed, {int(a.get('failed')) + int(a.get('errors', 0))} failed, {a.get('skipped')} skipped")
PY
    exit $rc ;;
  start)
    name=${2:?"start manufacturing|shell|terminal"}
    proj=$(ls start/*/*.csproj | grep -i "/$name/" | head -1)
    [ -n "$proj" ] || { echo "no start for $name"; exit 2; }
    dotnet build "$proj" -nologo -v q -clp:NoSummary
    exe=$(ls "$(dirname "$proj")"/bin/Debug/net48/*.exe | head -1)
    mono "$exe" "${@:3}" ;;
  *) echo "usage: $0 [build|test|start NAME]"; exit 2 ;;
esac
