// Stand-in for the character pack's BWomanMaterialsList (character model asset, global namespace):
// the parts and materials that BWomanCustomise switches between, filled in the inspector.
using UnityEngine;

public class BWomanMaterialsList : MonoBehaviour
{
    public GameObject[] faceType;
    public GameObject[] glassesType;
    public GameObject[] TopObjects;
    public GameObject[] BottomObjects;
    public GameObject[] hairMainObjects;
    public GameObject LegsObject;
    public GameObject BodyObject;
    public GameObject eyes_Object;
    public GameObject shoesObject;

    public Material[] GlassesFrameMaterial;
    public Material[] GlassesMaterials;
    public Material[] hairA_Materials;
    public Material[] hairA_FadeMaterials;
    public Material[] hairB_Materials;
    public Material[] hairB_FadeMaterials;
    public Material[] hairC_Materials;
    public Material[] hairC_FadeMaterials;
    public Material[] hairD_Materials;
    public Material[] hairD_FadeMaterials;
    public Material[] body_Materials;
    public Material[] face_Materials;
    public Material[] eyeColors;
    public Material[] JacketMaterials;
    public Material[] ShirtMaterials;
    public Material[] SkirtMaterials;
    public Material[] PantsMaterials;
    public Material[] ShoesMaterials;
}
