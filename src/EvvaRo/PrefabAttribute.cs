namespace EvvaRo
{
    /// <summary>
    /// Resources path of the prefab a SingletonMono is made from, e.g. [Prefab("Prefab/StaticScience")].
    /// [PrefabAttribute(...)] names the same class.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class PrefabAttribute : System.Attribute
    {
        public string path;

        public PrefabAttribute(string path)
        {
            this.path = path;
        }
    }
}
