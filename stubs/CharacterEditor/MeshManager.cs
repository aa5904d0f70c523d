// Stand-in for the character-editor kit's MeshManager (the character's mesh per type and its shader).
using UnityEngine;

namespace CharacterEditor
{
    public class MeshManager : PartManager<MeshType, Mesh>
    {
        public static MeshManager Instance;

        private void Awake()
        {
            Instance = this;
        }
    }
}
