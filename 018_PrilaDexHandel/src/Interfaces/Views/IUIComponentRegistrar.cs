/*
 * Declares two parameterless registration steps, one for styles and one for sources, and sets no
 * order between them.
 */
namespace PrilaDex.Handel.Interfaces.Views
{
	public interface IUIComponentRegistrar
	{
		void RegisterStyles();
		void RegisterSources();
	}
}
