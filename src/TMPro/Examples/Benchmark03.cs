/*
 * Spawns NumberOfNPC text objects in Start, each showing a yellow "@" at font size 96. SpawnType
 * chooses the component: 0 adds TextMeshPro, and any other value adds the legacy TextMesh using
 * TheFont.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace TMPro.Examples
{  
    public class Benchmark03 : MonoBehaviour
    {
        /// <summary>
        /// 0 selects TextMeshPro; every other value selects TextMesh.
        /// </summary>
        public int SpawnType;
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake()
        {          


        }

        // Start is called before the first frame update
        void Start()
        {
            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0)
                {
                    // Create new GameObject
                    GameObject go = new GameObject();
                    // Every object is placed at the world origin, so all of them overlap.
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro textMeshPro = go.AddComponent<TextMeshPro>();

                    textMeshPro.alignment = TextAlignmentOptions.Center;
                    textMeshPro.fontSize = 96;

                    textMeshPro.text = "@";
                    textMeshPro.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    // Create new GameObject
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMesh textMesh = go.AddComponent<TextMesh>();
                    // The renderer's material must come from the font for TextMesh to draw its
                    // glyphs. TheFont has to be assigned whenever SpawnType is nonzero, because
                    // its material is read here.
                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;
                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;
                    textMesh.color = new Color32(255, 255, 0, 255);
                    textMesh.text = "@";
                }
            }
        }
    }
}
