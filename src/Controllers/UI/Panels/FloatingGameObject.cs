using UnityEngine;

namespace Game.Scripts.Controllers.UI.Panels
{
    /// <summary>
    /// A pooled text with a currency image that floats up and then goes back to its pool.
    /// </summary>
    public class FloatingGameObject : MonoBehaviour
    {
        private const float FloatTime = 1f;

        public string Text { get; private set; }
        public Color TextColor { get; private set; } = Color.white;
        public FloatingGameObjectType ImageType { get; private set; }

        public void SetText(string text, Color color)
        {
            Text = text;
            TextColor = color;
        }

        public void SetText(string text)
        {
            Text = text;
        }

        public void SetImageType(FloatingGameObjectType imageType)
        {
            ImageType = imageType;
        }

        /// <summary>
        /// Floats one unit up, then deactivates itself, which returns it to its pool.
        /// </summary>
        public void Animate()
        {
            LeanTween.move(gameObject, transform.position + Vector3.up, FloatTime)
                .setOnComplete(() => gameObject.SetActive(false));
        }
    }
}
