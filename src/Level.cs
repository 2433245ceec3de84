/*
 * Reads a level XML file into layers of rectangle, path and texture items, each with its own
 * custom properties, and then lets callers look up layers, items and level properties. FromFile
 * makes a single pass over the file. While it builds each property set, it notes every Item-typed
 * property. Only after all layers exist does it turn those names into item objects, so a property
 * can name an item that appears later in the file. Colours come out of FromFile in file order, and
 * SwitchColorsAndPremultiplyAlpha converts them in place. It should run once after loading: a
 * second call would swap red and blue back and premultiply the alpha again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GP
{
    /// <summary>
    /// A level made in the GLEED2D level editor: layers of named items with custom properties.
    /// 
    /// The file (Content/LevelData/*.xml):
    ///   &lt;Level&gt;
    ///     &lt;Property Name="Bombs" Type="Vector2"&gt;1,0&lt;/Property&gt;                      (level properties)
    ///     &lt;Layer Name="Main" Visible="true" ScrollSpeed="1,1"&gt;                        (Visible, ScrollSpeed optional)
    ///       &lt;Property Name="IsAutoScroll" Type="bool"&gt;true&lt;/Property&gt;                (layer property)
    ///       &lt;RectangleItem Name="Gerbil_01" Position="576,336" Width="64" Height="64" FillColor="FFFFFF00"&gt;
    ///         &lt;Property Name="Material" Type="string"&gt;Wood&lt;/Property&gt;               (item properties)
    ///       &lt;/RectangleItem&gt;
    ///       &lt;PathItem Name="Chain_01" WorldPoints="100,200 300,200" LineColor="FFFFFF00" /&gt;
    ///       &lt;TextureItem Name="Melon" Position="640,380" asset_name="Textures\Levels\GrassProps-B"
    ///                    Scale="1" Rotation="0" TintColor="FFFFFFFF" FlipHorizontally="false" /&gt;
    ///     &lt;/Layer&gt;
    ///   &lt;/Level&gt;
    /// RectangleItem Position is the top left corner, TextureItem Position the texture centre, a PathItem's Position
    /// its first point. Property types: string, bool, Vector2 ("x,y"), Color, Item (names an item of the same file);
    /// floats are numeric text in string properties. Colours are hex AARRGGBB as the editor packed them; read into
    /// this framework's packing they come out with red and blue swapped until SwitchColorsAndPremultiplyAlpha.
    /// Missing FillColor/LineColor is the editor's default yellow, missing TintColor white, Scale 1, Rotation 0.
    /// </summary>
    public class Level
    {
        /// <summary>
        /// Filled only by FromFile, in file order, so earlier layers come first and GetLayerByName
        /// returns the first layer with a duplicate name.
        /// </summary>
        public List<Layer> Layers { get; set; }

        /// <summary>
        /// The level's own properties, read from the Property elements directly under the root.
        /// </summary>
        private CustomProperties _customProperties;

        // the editor's default primitive colour (opaque yellow) as packed in the file
        private const string EditorDefaultColor = "FFFFFF00";

        /// <summary>
        /// Throws if the file can't be opened or parsed, or if a required attribute is missing;
        /// there are no defaults for Position, Width, Height, WorldPoints or asset_name.
        /// </summary>
        public static Level FromFile(string path, ContentManager cm)
        {
            XElement root;
            using (Stream stream = TitleContainer.OpenStream(path))
            {
                root = XDocument.Load(stream).Root;
            }

            // Each entry pairs a property set with the name of one Item-typed property in it, and
            // every level read shares this list so it can be resolved after the last layer is
            // read.
            List<KeyValuePair<CustomProperties, string>> itemReferences = new List<KeyValuePair<CustomProperties, string>>();

            Level level = new Level();
            level.Layers = new List<Layer>();
            level._customProperties = ReadCustomProperties(root, itemReferences);

            foreach (XElement layerElement in root.Elements("Layer"))
            {
                Layer layer = new Layer();
                layer.Name = (string)layerElement.Attribute("Name");
                layer.Visible = ReadBool((string)layerElement.Attribute("Visible") ?? "true");
                layer.ScrollSpeed = ReadVector2((string)layerElement.Attribute("ScrollSpeed") ?? "1,1");

                bool isAutoScroll = false;
                // The layer's property set is used only for IsAutoScroll and then dropped, though
                // any Item reference it holds is still resolved later.
                ReadCustomProperties(layerElement, itemReferences).Get("IsAutoScroll", ref isAutoScroll);
                layer.IsAutoScroll = isAutoScroll;

                foreach (XElement itemElement in layerElement.Elements())
                {
                    Item item;
                    // Elements are matched by local name, so Property elements and any other
                    // unknown element reach the default branch.
                    switch (itemElement.Name.LocalName)
                    {
                        case "RectangleItem":
                            {
                                RectangleItem rectItem = new RectangleItem();
                                rectItem.Width = ReadFloat((string)itemElement.Attribute("Width"));
                                rectItem.Height = ReadFloat((string)itemElement.Attribute("Height"));
                                rectItem.FillColor = ReadColor((string)itemElement.Attribute("FillColor") ?? EditorDefaultColor);
                                rectItem.Position = ReadVector2((string)itemElement.Attribute("Position"));
                                item = rectItem;
                            }
                            break;

                        case "PathItem":
                            {
                                PathItem pathItem = new PathItem();
                                // Points are separated by spaces, and repeated spaces give no
                                // empty entries; for "100,200  300,200" there are two points.
                                string[] points = ((string)itemElement.Attribute("WorldPoints")).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                pathItem.WorldPoints = new Vector2[points.Length];
                                pathItem.LocalPoints = new Vector2[points.Length];
                                for (int i = 0; i < points.Length; i++)
                                {
                                    pathItem.WorldPoints[i] = ReadVector2(points[i]);
                                    // Local points are offsets from the first point, so "100,200
                                    // 300,200" gives (0,0) and (200,0); an empty WorldPoints
                                    // leaves no index 0 and fails here or at the next step.
                                    pathItem.LocalPoints[i] = pathItem.WorldPoints[i] - pathItem.WorldPoints[0];
                                }
                                pathItem.Position = pathItem.WorldPoints[0];
                                pathItem.LineColor = ReadColor((string)itemElement.Attribute("LineColor") ?? EditorDefaultColor);
                                item = pathItem;
                            }
                            break;

                        case "TextureItem":
                            {
                                TextureItem textureItem = new TextureItem();
                                textureItem.AssetName = (string)itemElement.Attribute("asset_name");
                                // The texture is loaded while the file is read, and the
                                // ContentManager hands back its cached copy when another item uses
                                // the same asset name.
                                textureItem.texture = cm.Load<Texture2D>(textureItem.AssetName);
                                textureItem.Scale = ReadFloat((string)itemElement.Attribute("Scale") ?? "1");
                                textureItem.Rotation = ReadFloat((string)itemElement.Attribute("Rotation") ?? "0");
                                textureItem.TintColor = ReadColor((string)itemElement.Attribute("TintColor") ?? "FFFFFFFF");
                                textureItem.FlipHorizontally = ReadBool((string)itemElement.Attribute("FlipHorizontally") ?? "false");
                                textureItem.Position = ReadVector2((string)itemElement.Attribute("Position"));
                                item = textureItem;
                            }
                            break;

                        default:
                            continue; // the layer's own properties
                    }

                    // Name is assigned after the switch so that every item type gets it; duplicate
                    // names are allowed, but lookups stop at the first match.
                    item.Name = (string)itemElement.Attribute("Name");
                    item.CustomProperties = ReadCustomProperties(itemElement, itemReferences);
                    layer.Items.Add(item);
                }

                level.Layers.Add(layer);
            }

            // a property of type Item holds the name of an item until now, then the item itself
            foreach (KeyValuePair<CustomProperties, string> reference in itemReferences)
            {
                // The stored name is replaced by the first item with that name across all layers,
                // or by null if no item has it.
                reference.Key[reference.Value] = level.FindItem((string)reference.Key[reference.Value]);
            }

            return level;
        }

        /// <summary>
        /// Puts the colours of the file into this framework's channel order (red and blue swapped) and premultiplies
        /// their alpha, as SpriteBatch expects. An opaque editor yellow stays Dashboard.GleedDefaultPrimitiveColor.
        /// </summary>
        public void SwitchColorsAndPremultiplyAlpha()
        {
            // The level's own Color properties are converted too, not only the item colours.
            SwitchColors(_customProperties);
            foreach (Layer layer in Layers)
            {
                foreach (Item item in layer.Items)
                {
                    SwitchColors(item.CustomProperties);

                    // These are separate type checks rather than else-ifs, so an item whose type
                    // derives from more than one of these classes would be converted more than
                    // once.
                    if (item is RectangleItem)
                    {
                        ((RectangleItem)item).FillColor = SwitchColor(((RectangleItem)item).FillColor);
                    }
                    if (item is PathItem)
                    {
                        ((PathItem)item).LineColor = SwitchColor(((PathItem)item).LineColor);
                    }
                    if (item is TextureItem)
                    {
                        ((TextureItem)item).TintColor = SwitchColor(((TextureItem)item).TintColor);
                    }
                }
            }
        }

        public bool GetCustomProperty(string name, ref bool value)
        {
            return _customProperties.Get(name, ref value);
        }

        public bool GetCustomProperty(string name, ref string value)
        {
            return _customProperties.Get(name, ref value);
        }

        public bool GetCustomProperty(string name, ref Color value)
        {
            return _customProperties.Get(name, ref value);
        }

        public bool GetCustomProperty(string name, ref Vector2 value)
        {
            return _customProperties.Get(name, ref value);
        }

        public bool GetCustomProperty(string name, ref float value)
        {
            return _customProperties.Get(name, ref value);
        }

        public Layer GetLayerByName(string name)
        {
            foreach (Layer layer in Layers)
            {
                if (layer.Name == name)
                {
                    return layer;
                }
            }
            return null;
        }

        /// <summary>
        /// Birds are drawn as animated sprites, so their placeholder textures leave the layers.
        /// </summary>
        public void RemoveAllBirdTextures()
        {
            foreach (Layer layer in Layers)
            {
                // RemoveAll removes every matching texture item from each layer in place, so bird
                // textures are gone from every layer, not just the first one found.
                layer.Items.RemoveAll(item => item is TextureItem && ((TextureItem)item).GetTextureName() == Dashboard.BirdTextureNameWithExtension);
            }
        }

        public static bool DoesNotBeginWithDraw(Layer layer)
        {
            // Layers named "Draw_Foreground..." or "Draw_Front_..." also begin with "Draw", so
            // this predicate rejects them as well.
            return !layer.Name.StartsWith("Draw");
        }

        public static bool DoesBeginWithDraw_Foreground(Layer layer)
        {
            return layer.Name.StartsWith("Draw_Foreground");
        }

        public static bool DoesBeginWithDraw_Front_(Layer layer)
        {
            return layer.Name.StartsWith("Draw_Front_");
        }

        #region File reading helpers

        /// <summary>
        /// Searches layers in order and returns the first match, so when two layers share an item
        /// name the earlier layer wins.
        /// </summary>
        private Item FindItem(string name)
        {
            foreach (Layer layer in Layers)
            {
                Item item = layer.GetItemByName(name);
                if (item != null)
                {
                    return item;
                }
            }
            return null;
        }

        private static CustomProperties ReadCustomProperties(XElement owner, List<KeyValuePair<CustomProperties, string>> itemReferences)
        {
            CustomProperties properties = new CustomProperties();
            // Only direct Property children are read, so an item's properties don't mix with its
            // layer's, and a layer's don't mix with the level's.
            foreach (XElement property in owner.Elements("Property"))
            {
                string name = (string)property.Attribute("Name");
                string text = property.Value;
                // Any type other than bool, Vector2, Color or Item, including a missing Type,
                // keeps the raw text, and that is how numeric properties are stored.
                switch ((string)property.Attribute("Type"))
                {
                    case "bool": properties[name] = ReadBool(text); break;
                    case "Vector2": properties[name] = ReadVector2(text); break;
                    case "Color": properties[name] = ReadColor(text); break;
                    case "Item":
                        // For now the name is stored as text, and FromFile swaps it for the item
                        // once every layer has been read.
                        properties[name] = text;
                        itemReferences.Add(new KeyValuePair<CustomProperties, string>(properties, name));
                        break;
                    default: properties[name] = text; break;
                }
            }
            return properties;
        }

        private static bool ReadBool(string text)
        {
            // Accepts "true" or "false" in any letter case; any other text throws.
            return bool.Parse(text);
        }

        private static float ReadFloat(string text)
        {
            // The invariant culture makes "1.5" parse the same on every device culture, including
            // ones that use a comma as the decimal mark.
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private static Vector2 ReadVector2(string text)
        {
            // Needs at least two comma-separated parts, so "1" throws while "1,2,3" is read as
            // (1,2); this is also why ReadFloat must not accept commas.
            string[] parts = text.Split(',');
            return new Vector2(ReadFloat(parts[0]), ReadFloat(parts[1]));
        }

        // the file's AARRGGBB read as this framework's packed value (AABBGGRR)
        private static Color ReadColor(string text)
        {
            Color color = new Color();
            // The hex text is stored as the packed value without reordering its bytes, so
            // "80FF0000" gives A=0x80, B=0xFF, G=0, R=0; text shorter than eight digits leaves the
            // high bytes, and so the alpha, at zero.
            color.PackedValue = uint.Parse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return color;
        }

        private static void SwitchColors(CustomProperties properties)
        {
            // The keys are copied first so that values can be replaced while looping without
            // changing the collection being enumerated.
            foreach (string name in new List<string>(properties.Keys))
            {
                if (properties[name] is Color)
                {
                    properties[name] = SwitchColor((Color)properties[name]);
                }
            }
        }

        private static Color SwitchColor(Color color)
        {
            // Passing B as red and R as blue undoes the swap made by ReadColor, and
            // FromNonPremultiplied multiplies each channel by alpha/255; the stored A=0x80,
            // B=0xFF, G=0, R=0 becomes red 255 at alpha 128, which is (128,0,0,128).
            return Color.FromNonPremultiplied(color.B, color.G, color.R, color.A);
        }

        #endregion
    }
}
