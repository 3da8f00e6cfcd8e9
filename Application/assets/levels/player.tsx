<?xml version="1.0" encoding="UTF-8"?>
<tileset name="Player" tilewidth="44" tileheight="44" tilecount="42" columns="21">
 <image source="../Entities/Player.png" width="924" height="88"/>
</tileset>
