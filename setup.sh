#!/bin/bash
# Installs the Debian packages that both programs and their tests need.
set -euo pipefail
apt-get update
DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete libsdl1.2debian libsdl-image1.2 libsdl-ttf2.0-0 \
    libsdl-mixer1.2 libsdl-gfx1.2-5 timgm6mb-soundfont xvfb xauth xdotool
