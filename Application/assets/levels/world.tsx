<?xml version="1.0" encoding="UTF-8"?>
<tileset name="World" tilewidth="22" tileheight="22" tilecount="2" columns="2">
 <image source="world.png" width="44" height="22"/>
</tileset>
