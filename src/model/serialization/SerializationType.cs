/*
 * Single-member enum; Json has the value 0, which is also the default for the type.
 */
namespace com.telrania.dice.legends.model.serialization
{
    public enum SerializationType
    {
        Json
    }
}
