/*
 * Applies a character look picked through inspector enums by switching variant GameObjects on or
 * off and assigning materials to their child renderers. OnValidate, which Unity runs in the editor
 * when the script loads or an inspector value changes, turns each enum into its integer position
 * and passes all of them to charCustomize. charCustomize reads GameObject and Material arrays from
 * a BWomanMaterialsList on the same GameObject, leaves only the chosen face, glasses, top, bottom
 * and hair variant active, then sets skin, eye, hair and clothing materials. Every integer is used
 * directly as an array index, so enum order must match the order of the matching arrays.
 */
using System.Data.Common;
using UnityEngine;
public class BWomanCustomise : MonoBehaviour
{
    /// <summary>
    /// Integer copies of the enum selections, filled in OnValidate just before they are passed to
    /// charCustomize.
    /// </summary>
    int hairCol;
    int hairTyp;
    int faceTyp;
    int glassesTyp;
    int eyeCol;
    int topCol;
    int btmCol;
    int skinTyp;
    int topTyp;
    int btmTyp;
    int jacketCol;
    int shirtCol;
    int skirtCol;
    int pantsCol;
    int shoesCol;

    /// <summary>
    /// Fetched again at the start of every charCustomize call, so the BWomanMaterialsList component
    /// must already be on this GameObject when OnValidate runs.
    /// </summary>
    BWomanMaterialsList materialsList;

    SkinnedMeshRenderer skinnedMeshRenderer;
    /// <summary>
    /// Inspector selections; the position of a value in its enum, not its name, picks the array
    /// slot.
    /// </summary>
    public FaceType faceType;
    public GlassesType glassesType;
    public SkinType skinType;
    public EyeColor eyeColor;
    public TopType topType;
    public JacketColor jacketColor;
    public ShirtColor shirtColor;
    public BottomType bottomType;
    public PantsColor pantsColor;
    public SkirtColor skirtColor;
    public HairType hairType;
    public HairColor hairColor;
    public ShoesColor shoesColor;

    /// <summary>
    /// Indexes faceType and also glassesType, one glasses object per face.
    /// </summary>
    public enum FaceType
    {
        FaceA,
        FaceB,
        FaceC,
        FaceD,
        FaceE,
    }
    /// <summary>
    /// The same index selects from both body_Materials and face_Materials, so the two arrays must
    /// share this order.
    /// </summary>
    public enum SkinType
    {
        Pink,
        Black,
        White,
        Tanned,
        Pale,
        Brown,
    }
    public enum EyeColor
    {
        Brown,
        Blue,
        Green,
        Black,
        DarkBlue,
        LightBrown,
    }
    public enum TopColors
    {
        WhiteBlue,
        Blue,
        Grey,
        WhitePurple,
    }
    /// <summary>
    /// Shirt (0) activates TopObjects[0] and Jacket (1) activates TopObjects[1].
    /// </summary>
    public enum TopType
    {
        Shirt,
        Jacket,
    }
    public enum JacketColor
    {
        Blue,
        Black,
        Gray,
        LightGray,
        Red,
        White,
    }
    public enum ShirtColor
    {
        Blue,
        Black,
        Gray,
        LightBlue,
        Red,
        White,
    }
    /// <summary>
    /// Skirt (0) is the only choice that also turns LegsObject on.
    /// </summary>
    public enum BottomType
    {
        Skirt,
        Pants,
    }
    public enum PantsColor
    {
        Blue,
        Black,
        Gray,
        LightGray,
        Red,
        White,
    }
    public enum SkirtColor
    {
        Blue,
        Black,
        Gray,
        LightGray,
        Red,
        White,
    }
    /// <summary>
    /// Indexes hairMainObjects, which needs five entries because indices 0 to 4 are read directly.
    /// </summary>
    public enum HairType
    {
        Medium,
        PonyTail,
        FrenchRoll,
        Short,
        Bun,
    }
    public enum HairColor
    {
        Blond,
        White,
        Dark,
        Red,
        Brown,
    }
    public enum ShoesColor
    {
        Blue,
        Black,
        Gray,
        LightGray,
        Red,
        White,
    }
    /// <summary>
    /// No (0) leaves every glasses object off; Glasses (1) and SunGlasses (2) use lens material
    /// glasses - 1, so GlassesMaterials[0] and [1].
    /// </summary>
    public enum GlassesType
    {
        No,
        Glasses,
        SunGlasses,
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each argument is an index into a BWomanMaterialsList array; an out-of-range value throws.
    /// Every child of the objects recoloured here needs a Renderer, since the cast of a missing one
    /// gives null and the material assignment then throws.
    /// </summary>
    public void charCustomize(int face, int eye, int topT, int bottomT, int hairT, int hairC, int skinT, int jacketC, int shirtC, int skirtC, int pantsC, int shoesC, int glasses)
    {
        materialsList = gameObject.GetComponent<BWomanMaterialsList>();
        // Clears every face and its glasses first, so only the one switched on afterwards stays
        // visible; glassesType needs at least as many entries as faceType.
        for (int i = 0; i < materialsList.faceType.Length; i++)
        {
            materialsList.faceType[i].SetActive(false);
            materialsList.glassesType[i].SetActive(false);
        }
        materialsList.faceType[face].SetActive(true);
        if (glasses > 0)
        {
            materialsList.glassesType[face].SetActive(true);
            foreach (Transform child in materialsList.glassesType[face].transform)
            {
                Component c = child;
                Component variable = c.gameObject.GetComponent<Renderer>();
                string s = c.gameObject.name;
                s.Substring(s.Length - 1);
                // Slot 0 takes the shared frame material and slot 1 the lens material, so each
                // glasses mesh is expected to have two submeshes in that order.
                Material[] MatShaders = new Material[2];
                MatShaders[0] = materialsList.GlassesFrameMaterial[0];
                MatShaders[1] = materialsList.GlassesMaterials[glasses - 1];
                ((Renderer)variable).materials = MatShaders;
            }
        }
        for (int i = 0; i < materialsList.TopObjects.Length; i++)
        {
            materialsList.TopObjects[i].SetActive(false);
        }
        materialsList.TopObjects[topT].SetActive(true);
        // LegsObject is switched off here and switched back on below only for the skirt.
        for (int i = 0; i < materialsList.BottomObjects.Length; i++)
        {
            materialsList.BottomObjects[i].SetActive(false);
            materialsList.LegsObject.SetActive(false);
        }
        materialsList.BottomObjects[bottomT].SetActive(true);
        if (bottomT == 0)
        {
            materialsList.LegsObject.SetActive(true);
        }

        GameObject Skirt = GameObject.Find("Geo/Skirt/Skirt_LOD0");

        // Children whose name ends in "0" get two slots, fade material then main material; any
        // other child gets only the fade material. A name with no characters makes Substring
        // throw.
        foreach (Transform child in materialsList.hairMainObjects[0].transform)
        {
            Component c = child;
            Component variable = c.gameObject.GetComponent<Renderer>();
            string s = c.gameObject.name;
            string substring = s.Substring(s.Length - 1);
            Material[] MatShaders = new Material[2];
            if (substring == "0")
            {
                MatShaders[0] = materialsList.hairA_FadeMaterials[hairC];
                MatShaders[1] = materialsList.hairA_Materials[hairC];
                ((Renderer)variable).materials = MatShaders;
            }
            else
            {
                ((Renderer)variable).material = materialsList.hairA_FadeMaterials[hairC];
            }

        }
        foreach (Transform child in materialsList.hairMainObjects[1].transform)
        {
            Component c = child;
            Component variable = c.gameObject.GetComponent<Renderer>();
            string s = c.gameObject.name;
            string substring = s.Substring(s.Length - 1);
            Material[] MatShaders = new Material[2];
            if (substring == "0")
            {
                MatShaders[0] = materialsList.hairB_FadeMaterials[hairC];
                MatShaders[1] = materialsList.hairB_Materials[hairC];
                ((Renderer)variable).materials = MatShaders;
            }
            else
            {
                ((Renderer)variable).material = materialsList.hairB_FadeMaterials[hairC];
            }

        }
        foreach (Transform child in materialsList.hairMainObjects[2].transform)
        {
            Component c = child;
            Component variable = c.gameObject.GetComponent<Renderer>();
            string s = c.gameObject.name;
            string substring = s.Substring(s.Length - 1);
            Material[] MatShaders = new Material[2];
            if (substring == "0")
            {
                MatShaders[0] = materialsList.hairC_FadeMaterials[hairC];
                MatShaders[1] = materialsList.hairC_Materials[hairC];
                ((Renderer)variable).materials = MatShaders;
            }
            else
            {
                ((Renderer)variable).material = materialsList.hairC_FadeMaterials[hairC];
            }

        }

        foreach (Transform child in materialsList.hairMainObjects[3].transform)
        {
            Component c = child;
            Component variable = c.gameObject.GetComponent<Renderer>();
            string s = c.gameObject.name;
            string substring = s.Substring(s.Length - 1);
            Material[] MatShaders = new Material[2];
            if (substring == "0")
            {
                MatShaders[0] = materialsList.hairD_FadeMaterials[hairC];
                MatShaders[1] = materialsList.hairD_Materials[hairC];
                ((Renderer)variable).materials = MatShaders;
            }
            else
            {
                ((Renderer)variable).material = materialsList.hairD_FadeMaterials[hairC];
            }

        }

        // The fifth hair object reuses the hairB fade and main materials rather than having its
        // own arrays.
        foreach (Transform child in materialsList.hairMainObjects[4].transform)
        {
            Component c = child;
            Component variable = c.gameObject.GetComponent<Renderer>();
            string s = c.gameObject.name;
            string substring = s.Substring(s.Length - 1);
            Material[] MatShaders = new Material[2];
            if (substring == "0")
            {
                MatShaders[0] = materialsList.hairB_FadeMaterials[hairC];
                MatShaders[1] = materialsList.hairB_Materials[hairC];
                ((Renderer)variable).materials = MatShaders;
            }
            else
            {
                ((Renderer)variable).material = materialsList.hairB_FadeMaterials[hairC];
            }

        }
        // All five hair objects are recoloured above whether active or not; only the one at hairT
        // stays visible.
        for (int i = 0; i < materialsList.hairMainObjects.Length; i++)
        {
            materialsList.hairMainObjects[i].SetActive(false);
        }
        materialsList.hairMainObjects[hairT].SetActive(true);

        // Body and legs share body_Materials[skinT], and legs are recoloured even when hidden by
        // pants.
        foreach (Transform child in materialsList.BodyObject.transform)
        {
            Component c = child;
            Component variable = c.gameObject.GetComponent<Renderer>();

            ((Renderer)variable).material = materialsList.body_Materials[skinT];
        }
        foreach (Transform child in materialsList.LegsObject.transform)
        {
            Component c = child;
            Component variable = c.gameObject.GetComponent<Renderer>();

            ((Renderer)variable).material = materialsList.body_Materials[skinT];
        }
        // Only the chosen face's children get face_Materials[skinT]; the other faces keep whatever
        // material they had.
        foreach (Transform child in materialsList.faceType[face].transform)
        {
            Component c = child;
            Component variable = c.gameObject.GetComponent<Renderer>();

            ((Renderer)variable).material = materialsList.face_Materials[skinT];
        }
        foreach (Transform child in materialsList.eyes_Object.transform)
        {
            Component c = child;
            Component variable = c.gameObject.GetComponent<Renderer>();

            ((Renderer)variable).material = materialsList.eyeColors[eye];
        }
        // Jacket meshes take two slots, jacket colour then shirt colour; this runs even when the
        // shirt top is the active one.
        foreach (Transform child in materialsList.TopObjects[1].transform)
        {
            Component c = child;
            Component variable = c.gameObject.GetComponent<Renderer>();
            string s = c.gameObject.name;
            string substring = s.Substring(s.Length - 1);
            Material[] MatShaders = new Material[2];
            MatShaders[0] = materialsList.JacketMaterials[jacketC];
            MatShaders[1] = materialsList.ShirtMaterials[shirtC];
            ((Renderer)variable).materials = MatShaders;
        }
        // The plain shirt top uses the same ShirtMaterials entry as the jacket's second slot.
        foreach (Transform child in materialsList.TopObjects[0].transform)
        {
            Component c = child;
            Component variable = c.gameObject.GetComponent<Renderer>();


            ((Renderer)variable).material = materialsList.ShirtMaterials[shirtC];
        }
        // Skirt and pants are both recoloured on every call regardless of which bottom is active.
        foreach (Transform child in materialsList.BottomObjects[0].transform)
        {
            Component c = child;
            Component variable = c.gameObject.GetComponent<Renderer>();

            ((Renderer)variable).material = materialsList.SkirtMaterials[skirtC];
        }
        foreach (Transform child in materialsList.BottomObjects[1].transform)
        {
            Component c = child;
            Component variable = c.gameObject.GetComponent<Renderer>();

            ((Renderer)variable).material = materialsList.PantsMaterials[pantsC];


        }
        foreach (Transform child in materialsList.shoesObject.transform)
        {
            Component c = child;
            Component variable = c.gameObject.GetComponent<Renderer>();

            ((Renderer)variable).material = materialsList.ShoesMaterials[shoesC];
        }
    }
    /// <summary>
    /// Every inspector change redoes the whole appearance. For example, hairType Bun (4) with
    /// hairColor Red (3) gives hairT 4 and hairC 3, so hairMainObjects[4] becomes active, coloured
    /// from hairB_FadeMaterials[3] and hairB_Materials[3].
    /// </summary>
    void OnValidate()
    {
        hairCol = (int)hairColor;
        eyeCol = (int)eyeColor;
        hairTyp = (int)hairType;
        faceTyp = (int)faceType;
        btmTyp = (int)bottomType;
        topTyp = (int)topType;
        skinTyp = (int)skinType;
        jacketCol = (int)jacketColor;
        shirtCol = (int)shirtColor;
        skirtCol = (int)skirtColor;
        pantsCol = (int)pantsColor;
        shoesCol = (int)shoesColor;
        glassesTyp = (int)glassesType;
        charCustomize(faceTyp, eyeCol, topTyp, btmTyp, hairTyp, hairCol, skinTyp, jacketCol, shirtCol, skirtCol, pantsCol, shoesCol, glassesTyp);
    }
}
