<?xml version="1.0" encoding="UTF-8"?>
<tileset name="Exit" tilewidth="44" tileheight="44" tilecount="2" columns="2">
 <image source="../Entities/exit.png" width="88" height="44"/>
 <tile id="0">
  <properties>
   <property name="Frames" value="2"/>
   <property name="AnimSpeed" value="0.1"/>
  </properties>
 </tile>
</tileset>
