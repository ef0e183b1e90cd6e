namespace ServiceModel.Model
{
    public class ModuleUidInfoC
    {
        public string sModule1UID { get; set; }
        public string sModule2UID { get; set; }
    }
}
