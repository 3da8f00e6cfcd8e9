<?xml version="1.0" encoding="UTF-8"?>
<tileset name="Background" tilewidth="22" tileheight="22" tilecount="4" columns="2">
 <image source="bkg_space.png" width="44" height="44"/>
</tileset>
