// Stand-in for the Unity engine's UI InputField (the text it holds).
namespace UnityEngine.UI
{
    public partial class InputField : Selectable
    {
        [SerializeField] string m_Text = string.Empty;

        public string text
        {
            get => m_Text;
            set => m_Text = value ?? string.Empty;
        }
    }
}
