namespace ServiceModel.Model
{
    public class BatchUserRights
    {
        public AreaActionRights ArmRights { get; set; }
        public AreaActionRights DisarmRights { get; set; }
        public AreaActionRights GetAlarmEventRights { get; set; }
        public AreaActionRights PerimeterArmRights { get; set; }
        public AreaActionRights ViewAreasRights { get; set; }
        public DoorActionRights CyclDoorRights { get; set; }
        public DoorActionRights SecureDoorRights { get; set; }
        public DoorActionRights UnlockDoorRights { get; set; }
        public OutputActionRights OutputRights { get; set; }
    }
}
