/*
 * Builds the image catalogue once at startup from the "imgInfo" XML text resource. Awake loads the
 * XML into xmlDoc, turns each image under each img_atlas node into an ImageInfo keyed by its
 * integer key, and then settles the display language. Each sprite is copied out of its atlas
 * texture into a new point-filtered texture. Images from atlases whose atlasCode is "2" go into
 * normalImageInfoContainer, and all others go into bigImageInfoContainer. The language is stored
 * in PlayerPrefs under "Language" and is read back on every access.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class ImageInfoManager : Singleton<ImageInfoManager>
{
    /// <summary>
    /// There is no cached field: each get reads PlayerPrefs, and when the key is missing GetInt
    /// returns 0, which casts to the enum value 0. Awake calls SetLanguage so the key exists before
    /// later reads.
    /// </summary>
    public SystemLanguage language
    {
        get
        {
            return (SystemLanguage)PlayerPrefs.GetInt("Language");
        }

        set
        {
            PlayerPrefs.SetInt("Language", (int)value);
        }
    }

    public Dictionary<int, ImageInfo> normalImageInfoContainer = new Dictionary<int, ImageInfo>();
    public Dictionary<int, ImageInfo> bigImageInfoContainer = new Dictionary<int, ImageInfo>();

    /// <summary>
    /// LoadXML fills this document and SetImageInfo reads it, so Awake must call them in that
    /// order.
    /// </summary>
    private XmlDocument xmlDoc = new XmlDocument();

    protected override void Awake()
    {
        base.Awake();

        LoadXML();
        SetImageInfo();

        SetLanguage();
    }

    /// <summary>
    /// 이미지 정보 xml 로드
    /// </summary>
    private void LoadXML()
    {
        // Errors from loading or parsing are caught and dropped, so xmlDoc stays empty whenever
        // either step fails.
        TextAsset textXML = null;

        try
        {
            textXML = Resources.Load<TextAsset>("imgInfo");
        }
        catch (System.Exception)
        {
            return;
        }

        try
        {
            xmlDoc.LoadXml(textXML.text);
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// A saved choice is written back unchanged. Otherwise the device language is kept only if it
    /// is one of the seven languages SetImageInfo stores names for, and English is used otherwise,
    /// so the language stays among the keys of ImageInfo.name.
    /// </summary>
    public void SetLanguage()
    {
        if (PlayerPrefs.HasKey("Language"))
        {
            language = (SystemLanguage)PlayerPrefs.GetInt("Language");
        }
        else
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                case SystemLanguage.Japanese:
                case SystemLanguage.English:
                case SystemLanguage.French:
                case SystemLanguage.German:
                case SystemLanguage.Spanish:
                case SystemLanguage.Russian:
                    language = Application.systemLanguage;
                    break;

                default:
                    language = SystemLanguage.English;
                    break;
            }
        }
    }

    /// <summary>
    /// 이미지 정보를 불러오기 위한 xml파일 세팅
    /// </summary>
    private void SetImageInfo()
    {
        // Expects a <data> root whose <img_atlas> children carry imgPath, blankAlphaValue,
        // blankColorValue and atlasCode. Each child of an atlas is one image with key, w, h, x, y,
        // seven name_* attributes and an optional size; root children with other names are
        // skipped.
        XmlNode root = xmlDoc["data"];
        for (int i = 0; i < root.ChildNodes.Count; i++)
        {
            if (root.ChildNodes[i].Name.Equals("img_atlas"))
            {
                Texture2D atlas = Resources.Load<Texture2D>(root.ChildNodes[i].Attributes["imgPath"].Value);

                for (int k = 0; k < root.ChildNodes[i].ChildNodes.Count; k++)
                {
                    ImageInfo imgInfo = new ImageInfo();

                    // Blank alpha and blank colour are attributes of the atlas, not the image, so
                    // every image in that atlas gets the same values.
                    imgInfo.blankAlphaValue = int.Parse(root.ChildNodes[i].Attributes["blankAlphaValue"].Value);
                    // Removes any "0x", then reads three two-digit hex pairs as R, G and B with
                    // alpha fixed at 255; for example, "0xFF8000" becomes (255, 128, 0, 255).
                    string singleColor = root.ChildNodes[i].Attributes["blankColorValue"].Value.Replace("0x", string.Empty);
                    imgInfo.blankColorValue = new Color32(byte.Parse(singleColor.Substring(0, 2), System.Globalization.NumberStyles.HexNumber),
                                                            byte.Parse(singleColor.Substring(2, 2), System.Globalization.NumberStyles.HexNumber),
                                                            byte.Parse(singleColor.Substring(4, 2), System.Globalization.NumberStyles.HexNumber),
                                                            255);

                    imgInfo.width = int.Parse(root.ChildNodes[i].ChildNodes[k].Attributes["w"].Value);
                    imgInfo.height = int.Parse(root.ChildNodes[i].ChildNodes[k].Attributes["h"].Value);
                    imgInfo.x = int.Parse(root.ChildNodes[i].ChildNodes[k].Attributes["x"].Value);
                    imgInfo.y = int.Parse(root.ChildNodes[i].ChildNodes[k].Attributes["y"].Value);

                    imgInfo.name.Add(SystemLanguage.Korean, root.ChildNodes[i].ChildNodes[k].Attributes["name_kr"].Value);
                    imgInfo.name.Add(SystemLanguage.English, root.ChildNodes[i].ChildNodes[k].Attributes["name_en"].Value);
                    imgInfo.name.Add(SystemLanguage.Japanese, root.ChildNodes[i].ChildNodes[k].Attributes["name_ja"].Value);
                    imgInfo.name.Add(SystemLanguage.German, root.ChildNodes[i].ChildNodes[k].Attributes["name_de"].Value);
                    imgInfo.name.Add(SystemLanguage.French, root.ChildNodes[i].ChildNodes[k].Attributes["name_fr"].Value);
                    imgInfo.name.Add(SystemLanguage.Spanish, root.ChildNodes[i].ChildNodes[k].Attributes["name_es"].Value);
                    imgInfo.name.Add(SystemLanguage.Russian, root.ChildNodes[i].ChildNodes[k].Attributes["name_ru"].Value);

                    // Cell size is taken from area_size first, then size, then the smaller of w
                    // and h; for example, w=30 and h=20 with neither attribute gives 20.
                    if (root.ChildNodes[i].ChildNodes[k].Attributes["area_size"] != null)
                    {
                        imgInfo.size = int.Parse(root.ChildNodes[i].ChildNodes[k].Attributes["area_size"].Value);
                    }
                    else if (root.ChildNodes[i].ChildNodes[k].Attributes["size"] != null)
                    {
                        imgInfo.size = int.Parse(root.ChildNodes[i].ChildNodes[k].Attributes["size"].Value);
                    }
                    else
                    {
                        imgInfo.size = int.Parse(root.ChildNodes[i].ChildNodes[k].Attributes["w"].Value) > int.Parse(root.ChildNodes[i].ChildNodes[k].Attributes["h"].Value) ? int.Parse(root.ChildNodes[i].ChildNodes[k].Attributes["h"].Value) : int.Parse(root.ChildNodes[i].ChildNodes[k].Attributes["w"].Value); // default
                    }

                    // Uses integer division before conversion to Vector2: 30x20 pixels with size
                    // 10 gives (3, 2), and any leftover pixels are not counted.
                    imgInfo.gridByCellCount = new Vector2(imgInfo.width / imgInfo.size, imgInfo.height / imgInfo.size);

                    //카테고리, 국가 정보가 없으면 무시
                    if (root.ChildNodes[i].ChildNodes[k].ChildNodes.Count > 0)
                    {
                        imgInfo.contents.Add(SystemLanguage.Korean, root.ChildNodes[i].ChildNodes[k].SelectSingleNode("contents_kr").InnerText);
                        imgInfo.contents.Add(SystemLanguage.English, root.ChildNodes[i].ChildNodes[k].SelectSingleNode("contents_en").InnerText);
                        imgInfo.contents.Add(SystemLanguage.Japanese, root.ChildNodes[i].ChildNodes[k].SelectSingleNode("contents_ja").InnerText);
                        imgInfo.contents.Add(SystemLanguage.German, root.ChildNodes[i].ChildNodes[k].SelectSingleNode("contents_de").InnerText);
                        imgInfo.contents.Add(SystemLanguage.French, root.ChildNodes[i].ChildNodes[k].SelectSingleNode("contents_fr").InnerText);
                        imgInfo.contents.Add(SystemLanguage.Spanish, root.ChildNodes[i].ChildNodes[k].SelectSingleNode("contents_es").InnerText);
                        imgInfo.contents.Add(SystemLanguage.Russian, root.ChildNodes[i].ChildNodes[k].SelectSingleNode("contents_ru").InnerText);
                    }

                    //원본 이미지에서 영역을 새로운 이미지로 추출
                    Texture2D originalResizeTexture = new Texture2D(imgInfo.width, imgInfo.height, TextureFormat.RGBA32, false);
                    // The XML y is measured from the top of the atlas, but GetPixels counts rows
                    // from the bottom, hence atlas.height - y - height; for example, a 512-pixel
                    // atlas with y=0 and h=64 starts at row 448.
                    originalResizeTexture.SetPixels(atlas.GetPixels(imgInfo.x, atlas.height - imgInfo.y - imgInfo.height, imgInfo.width, imgInfo.height));
                    // Point filtering keeps hard pixel edges when the sprite is scaled.
                    originalResizeTexture.filterMode = FilterMode.Point;
                    originalResizeTexture.Apply();

                    // The sprite covers the whole extracted texture with a centred pivot.
                    imgInfo.sprite = Sprite.Create(originalResizeTexture, new Rect(0, 0, imgInfo.width, imgInfo.height), new Vector2(0.5f, 0.5f));

                    // Keys must be unique within each container, because Dictionary.Add throws on
                    // a duplicate key.
                    if (root.ChildNodes[i].Attributes["atlasCode"].Value.Equals("2"))
                    {
                        normalImageInfoContainer.Add(int.Parse(root.ChildNodes[i].ChildNodes[k].Attributes["key"].Value), imgInfo);
                    }
                    else
                    {
                        bigImageInfoContainer.Add(int.Parse(root.ChildNodes[i].ChildNodes[k].Attributes["key"].Value), imgInfo);
                    }
                }
            }
        }
    }
}
