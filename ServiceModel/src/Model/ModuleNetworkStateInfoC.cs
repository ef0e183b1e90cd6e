namespace ServiceModel.Model
{
    public class ModuleNetworkStateInfoC
    {
        public bool bModule1Present { get; set; }
        public bool bModule1ProgmDisabled { get; set; }
        public bool bModule1CloudStatus { get; set; }
        public bool bModule2Present { get; set; }
        public bool bModule2ProgmDisabled { get; set; }
        public bool bModule2CloudStatus { get; set; }
    }
}
