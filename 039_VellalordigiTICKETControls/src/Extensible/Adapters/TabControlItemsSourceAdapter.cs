using System.Collections;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	/// <summary>
	/// Classe estática que centraliza a extensão genérica de um gerenciador de data-binding
	/// para os objetos da classe <see cref="System.Windows.Forms.TabControl"/>.
	/// </summary>
	/// <remarks>
	/// Quando o método de extensão <see cref="AddItemsSourceAdapter(System.Windows.Forms.TabControl)"/> é
	/// utilizado, é vinculado um objeto do tipo
	/// <see cref="TabControlItemsSourceAdapter&lt;TBindable&gt;"/>, especializado em TabControl,
	/// ao objeto em questão.
	/// </remarks>
	public static class TabControlItemsSourceAdapter
	{
		/// <summary>
		/// Extende o objeto <paramref name="source"/> introduzindo um novo objeto de tipo
		/// <see cref="TabControlItemsSourceAdapter&lt;TabControl&gt;"/>
		/// para gerenciar o data-binding do campo <paramref name="source"/>.
		/// </summary>
		/// <param name="source">O objeto ao qual será vinculado o objeto gerenciador do data-binding.</param>
		public static IItemsSourceAdapter AddItemsSourceAdapter(this TabControl source)
		{
			// The adapter type is fixed as the TabControl specialisation, so Add, Contains and
			// Remove all look up the same proxy type for a given control.
			return ExtensibleProxyManager.Add<TabControlItemsSourceAdapter<TabControl>>(source);
		}

		/// <summary>
		/// Extende o objeto <paramref name="source"/> introduzindo um novo objeto de tipo
		/// <see cref="TabControlItemsSourceAdapter&lt;TabControl&gt;"/>
		/// para gerenciar o data-binding do campo <paramref name="source"/>.
		/// </summary>
		/// <param name="source">O objeto ao qual será vinculado o objeto gerenciador do data-binding.</param>
		/// <param name="itemsSource">Coleção de itens a ser associada ao objeto.</param>
		public static IItemsSourceAdapter AddItemsSourceAdapter(this TabControl source, IEnumerable itemsSource)
		{
			// The adapter is attached before ItemsSource is set, so assigning the items goes
			// through the adapter already bound to the TabControl.
			IItemsSourceAdapter adapter = source.AddItemsSourceAdapter();
			adapter.ItemsSource = itemsSource;
			return adapter;
		}

		/// <summary>
		/// Verifica se o objeto <paramref name="source"/> possui um objeto do tipo 
		/// <see cref="TabControlItemsSourceAdapter&lt;TBindable&gt;"/> associado.
		/// </summary>
		/// <param name="source">Objeto a ser verificado.</param>
		/// <returns><see langword="true" /> caso exista, caso contrário <see langword="false" />.</returns>
		public static bool ContainsItemsSourceAdapter(this TabControl source)
		{
			// This only reports whether an adapter of the TabControl specialisation is attached;
			// it does not inspect its ItemsSource.
			return ExtensibleProxyManager.Contains<TabControlItemsSourceAdapter<TabControl>>(source);
		}

		/// <summary>
		/// Remove o objeto do tipo <see cref="TabControlItemsSourceAdapter&lt;TBindable&gt;"/> 
		/// associado a ao objeto <paramref name="source"/>.
		/// </summary>
		/// <param name="source">Objeto que deve ser removido perdendo o objeto do tipo 
		/// <see cref="TabControlItemsSourceAdapter&lt;TBindable&gt;"/> associado.</param>
		/// <returns>
		/// <see langword="true" />, se removido neste procedimento; caso contrário, <see langword="false" />.
		/// </returns>
		public static bool RemoveItemsSourceAdapter(this TabControl source)
		{
			// The result follows the documented contract: it is true only when this call removed
			// an attached adapter.
			return ExtensibleProxyManager.Remove<TabControlItemsSourceAdapter<TabControl>>(source);
		}
	}
}
