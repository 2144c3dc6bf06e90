/*
 * Fluent builder: CreateRequest returns the builder for chaining and Build yields a string.
 * TRequest is contravariant, so a builder for a base type can stand in for one for a derived type.
 */
namespace com.telrania.dice.legends.service.network.requsetbuilder
{
    public interface IRequestBuidler<in TRequest>
    {
        IRequestBuidler<TRequest> CreateRequest(TRequest requestType);
        string Build();
    }
}
