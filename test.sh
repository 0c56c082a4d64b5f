#!/usr/bin/env bash
# Builds the launcher and runs it on installed copies: uninstall, an argument the script refuses, no PowerShell.
set -u
cd "$(dirname "$0")"
dotnet tool install -g PowerShell --version 7.6.10 >/dev/null || exit 1
export NO_COLOR=1
t=$(mktemp -d)
trap 'rm -rf "$t"' EXIT
dotnet build src -v q -nologo -o "$t/build" >/dev/null || exit 1
pasados=0 fallidos=0

# A fresh installed copy with files of its own, and an empty TMPDIR.
instalar() {
    rm -rf "$t/app" "$t/tmp"
    cp -r "$t/build" "$t/app"
    mkdir "$t/tmp" "$t/app/sub carpeta"
    echo datos >"$t/app/sub carpeta/datos.txt"
    echo datos >"$t/app/.oculto"
}
lanzar() {
    TMPDIR="$t/tmp" timeout 60 dotnet "$t/app/Lanzador.dll" "$@" </dev/null >"$t/out" 2>"$t/err"
    codigo=$?
}
conservados() { [ -f "$t/app/sub carpeta/datos.txt" ] && [ -f "$t/app/.oculto" ]; }
resultado() {
    if [ "$1" = 0 ]; then pasados=$((pasados + 1)); else
        fallidos=$((fallidos + 1))
        echo "FAIL $2 (exit $codigo)"; cat "$t/out" "$t/err"
    fi
}

instalar; PATH="$PWD/stubs:$PATH" lanzar
[ $codigo = 0 ] && grep -qxF "Desinstalado de $t/app" "$t/out" && [ -z "$(ls -A "$t/app")$(ls -A "$t/tmp")" ]
resultado $? uninstall

instalar; PATH="$PWD/stubs:$PATH" lanzar 'C:\mi carpeta\'
[ $codigo = 1 ] && grep -qF "'C:\mi carpeta\'" "$t/out" "$t/err" && conservados
resultado $? "refused argument"

instalar; lanzar
[ $codigo = 1 ] && [[ $(cat "$t/err") == "No se pudo iniciar: "* ]] && grep -qxF "Pulsa Enter para cerrar" "$t/out" \
    && conservados && [ -z "$(ls -A "$t/tmp")" ]
resultado $? "no PowerShell"

echo "$pasados passed, $fallidos failed"
[ $fallidos = 0 ]
