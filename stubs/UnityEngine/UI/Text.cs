// Stand-in for the Unity engine's UI Text (the string it shows).
namespace UnityEngine.UI
{
    public partial class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = string.Empty;

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? string.Empty;
        }
    }
}
