using System;
using System.Collections.Generic;
using CALVILIO.Common.DBC;

namespace CALVILIO.POS.Wizard.UI {

	/// <summary>
	/// Linear navigation over a fixed list of items. No item is current until the first MoveNext.
	/// </summary>
	public class WorkFlow<T, S>	: IWorkFlow<T, S>	where T : class		where S : class {
		
		private readonly IList<T> items;
		private T current;

		public WorkFlow(IEnumerable<T> items) {
			Check.Require(items != null);
			// The items are copied, so later changes to the source sequence do not affect
			// navigation.
			this.items = new List<T>(items);
			Check.Require(this.items.Count > 0);
			current = null;
		}

		public T Current { get { return current; } }

		/// <summary>
		/// Avanza al item siguiente y lo establece como el item actual
		/// Si el item actual es null entonces se establece como el item el primero del listado
		/// </summary>
		/// <returns>El item actual</returns>
		/// <exception cref="InvalidOperationException">Si ya el item actual es el último</exception>
		public T MoveNext(S state) {
			if(current == null) {
				current = items[0];
			} else {
				if(IsLast) {
					throw new InvalidOperationException("No se puede avanzar porque el item actual ya es el último");
				}
				// IndexOf finds the first equal item, so an item repeated in the list sends
				// navigation back to its first position.
				var currentIndex = items.IndexOf(current);
				current = items[currentIndex + 1];
			}
			return current;
		}

		public T MoveBack(S state) {
			if(current == null) {
				throw new InvalidOperationException("No se puede retroceder porque no hay establecido un item actual");
			}
			if(IsFirst) {
				throw new InvalidOperationException("No se puede retroceder porque el item actual es el primero");
			}
			int idx = items.IndexOf(current);
			current = items[idx - 1];
			return current;
		}

		/// <summary>
		/// Works even before navigation has started, and jumps straight to the final item.
		/// </summary>
		public T Last(S state) {
            current = items[items.Count - 1];
			return current;
		}

		/// <summary>
		/// Reading this, or IsLast, before the first MoveNext throws.
		/// </summary>
		public bool IsFirst { 
			get {
				if(current == null) {
					throw new InvalidOperationException("No se puede saber si es el primer item porque no se ha iniciado la navegación");
				}
				return items[0] == current;
			}
		}
		public bool IsLast {
			get {
				if(current == null) {
					throw new InvalidOperationException("No se puede saber si es el último item porque no se ha iniciado la navegación");
				}
				return current == items[items.Count - 1];
			}
		}
	}
}
