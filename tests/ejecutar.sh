#!/usr/bin/env bash
# Builds the tests and runs them under Mono, with the database stand-in loaded and, where there is
# no display, under Xvfb. Ends with a line "N passed, N failed".
set -eo pipefail
raiz="$(cd "$(dirname "$0")/.." && pwd)"
[ -f "$raiz/stubs/cargar.sh" ] && bash "$raiz/stubs/cargar.sh"
dotnet build -nologo -v q -clp:ErrorsOnly "$raiz/tests/Dalrazo.Sga.CambioUbicacion.Tests.csproj"
ejecutor="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
prueba="$raiz/tests/bin/Debug/net48/Dalrazo.Sga.CambioUbicacion.Tests.dll"
xvfb=()
[ -z "$DISPLAY" ] && xvfb=(xvfb-run -a -s "-screen 0 1024x768x24")
set +e
"${xvfb[@]}" mono "$ejecutor" "$prueba" -noshadow "$@" | tee /tmp/xunit-$$.log
estado=${PIPESTATUS[0]}
set -e
linea=$(grep -Eo 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' /tmp/xunit-$$.log | tail -n 1)
rm -f /tmp/xunit-$$.log
if [ -n "$linea" ]; then
  read -r total errores fallidas omitidas <<<"$(echo "$linea" | grep -Eo '[0-9]+' | tr '\n' ' ')"
  echo "$((total - errores - fallidas - omitidas)) passed, $((fallidas + errores)) failed, $omitidas skipped"
fi
exit $estado
