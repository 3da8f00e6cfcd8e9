<?xml version="1.0" encoding="UTF-8"?>
<tileset name="Colors" tilewidth="22" tileheight="22" tilecount="6" columns="6">
 <image source="colors.png" width="132" height="22"/>
</tileset>
