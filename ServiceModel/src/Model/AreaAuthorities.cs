using System.Collections.Generic;
using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    public class AreaAuthorities
    {
        public AreaAuthorities(AuthorityTypes authorityType, List<int> areaList)
        {
            AuthorityType = authorityType;
            AreaList = areaList ?? new List<int>();
        }

        public AuthorityTypes AuthorityType { get; private set; }
        public List<int> AreaList { get; private set; }
    }
}
