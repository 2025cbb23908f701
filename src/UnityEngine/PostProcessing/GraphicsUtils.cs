namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        /// <summary>
        /// Destroys an engine object; null is passed over.
        /// </summary>
        public static void Destroy(Object _obj)
        {
            if (_obj != null)
                Object.Destroy(_obj);
        }
    }
}
