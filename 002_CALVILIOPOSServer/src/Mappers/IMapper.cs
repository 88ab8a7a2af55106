/*
 * Declares a generic one-way mapping from a source type to a target type.
 */
namespace CALVILIO.POS.Server.Mappers {
	public interface IMapper<TSource, TTarget> {
		TTarget Map(TSource source);
	}
}
