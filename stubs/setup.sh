#!/usr/bin/env bash
# Stand-in game install for the sample game: copies stubs/game to a scratch folder (once; delete it
# to start over), builds its game program with mcs, registers the folder in Mono's registry as the
# game's install path, puts its My Games files under Documents ($HOME under Mono), copies the
# modpack archives beside the program and points the checksum setting at the local stand-in service.
# Usage: setup.sh PROGRAM_FOLDER
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
out=$1
game=${VALBERIO_GAME_DIR:-${TMPDIR:-/tmp}/valberio-game}
technical_name=SampleGame

if [ ! -d "$game" ]; then
    mkdir -p "$game"
    cp -r "$here/game/." "$game/"
    rm -rf "$game/MyGames" "$game/SampleGame.cs"
fi
[ -f "$game/SampleGame.exe" ] || mcs -out:"$game/SampleGame.exe" "$here/game/SampleGame.cs" >/dev/null

mygames="$HOME/My Games/$technical_name"
mkdir -p "$mygames"
[ -f "$mygames/SampleGamePrefs.ini" ] || cp "$here/game/MyGames/SampleGamePrefs.ini" "$mygames/"

csharp -e "using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@\"SOFTWARE\\WOW6432Node\\Bethesda Softworks\\$technical_name\")) key.SetValue(\"installed path\", \"$game\");"

cp "$here"/modpack/SampleModpack.7z "$here"/modpack/SampleComponents.zip "$out/"
sed -i "s#<ChecksumService>.*</ChecksumService>#<ChecksumService>http://127.0.0.1:${VALBERIO_CHECKSUM_PORT:-8765}/api/modpackschecksum/</ChecksumService>#" "$out/AppResources/Settings.xml"
echo "stand-in game installed in $game"
