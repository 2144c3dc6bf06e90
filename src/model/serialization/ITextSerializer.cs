/*
 * Converts any object to text and reads text back into a type T chosen by the caller.
 */
namespace com.telrania.dice.legends.model.serialization {
    public interface ITextSerializer {
        T DeserializeObject<T>(string text);
        string SerializeObject(object obj);
    }
}
