/*
 * Fills the scene at start-up with NumberOfNPC new objects, all placed at the origin, each showing
 * a yellow "@" at font size 96, either through a TextMeshPro component or through Unity's older
 * TextMesh.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {

        /// <summary>
        /// A value of 0 selects TextMeshPro; any other value selects TextMesh, which then needs
        /// TheFont.
        /// </summary>
        public int SpawnType;
        public int NumberOfNPC = 12;
        public Font TheFont;

        private void Awake()
        { }

        // Use this for initialization
        private void Start()
        {
            // A NumberOfNPC of zero or less creates nothing.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // TEXTMESH PRO COMPONENT SETUP
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro textMeshPro = go.AddComponent<TextMeshPro>();
                    textMeshPro.alignment = TextAlignmentOptions.Center;
                    textMeshPro.fontSize = 96;
                    textMeshPro.text = "@";
                    textMeshPro.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMesh textMesh = go.AddComponent<TextMesh>();
                    // The renderer takes the font's material so the glyphs draw from that font; if
                    // TheFont is null this line throws.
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
