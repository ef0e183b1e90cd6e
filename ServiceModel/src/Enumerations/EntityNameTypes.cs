/*
 * Numbers the named entity kinds; unlike in TextCrcTypes, areas are 1 and outputs 4.
 */
namespace ServiceModel.Enumerations
{
    public enum EntityNameTypes
    {
        Users = 0,
        Areas = 1,
        Points = 2,
        Doors = 3,
        Outputs = 4,
    }
}
