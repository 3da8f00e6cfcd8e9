<?xml version="1.0" encoding="UTF-8"?>
<tileset name="Tesseract" tilewidth="22" tileheight="22" tilecount="16" columns="16">
 <image source="../Entities/tesseract.png" width="352" height="22"/>
 <tile id="0">
  <properties>
   <property name="Frames" value="16"/>
   <property name="AnimSpeed" value="1"/>
  </properties>
 </tile>
</tileset>
