// Stand-in for Unity's TextMesh Pro package: a text that a host can read back.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text;
    }
}
