<?xml version="1.0" encoding="UTF-8"?>
<tileset name="CollDoor" tilewidth="22" tileheight="22" tilecount="4" columns="4">
 <image source="../Entities/colldoor.png" width="88" height="22"/>
 <tile id="0">
  <properties>
   <property name="Frames" value="4"/>
   <property name="AnimSpeed" value="0.5"/>
   <property name="Gravity" value="0"/>
  </properties>
 </tile>
</tileset>
