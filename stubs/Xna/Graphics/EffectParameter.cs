// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.EffectParameter: keeps the value last set.

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class EffectParameter
    {
        private object value;

        internal EffectParameter(string name)
        {
            Name = name;
        }

        internal EffectParameter(EffectParameter cloneSource)
        {
            Name = cloneSource.Name;
            value = cloneSource.value;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Any of these kinds is kept under any name, whereas XNA throws InvalidCastException when
        /// it doesn't match the declared type.
        /// </summary>
        public void SetValue(float value)
        {
            this.value = value;
        }

        public void SetValue(Vector2 value)
        {
            this.value = value;
        }

        public void SetValue(Vector3 value)
        {
            this.value = value;
        }

        public float GetValueSingle()
        {
            return (float)value;
        }

        public Vector2 GetValueVector2()
        {
            return (Vector2)value;
        }

        public Vector3 GetValueVector3()
        {
            return (Vector3)value;
        }
    }
}
