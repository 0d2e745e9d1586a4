namespace Vellalor.digiTICKET.Controls.Mvc.Controllers {
    using System;
    using System.Windows.Forms;

    /// <summary>Представляет визуальное представление контроллера.</summary>
    /// <typeparam name="TView">Тип визуального представления.</typeparam>
    public abstract class VisualController<TView> : VisualController, IVisualController<TView>
        where TView : Control {

        /// <summary>При переопределении возвращает значение, показывающее, был ли создан представление.</summary>
        /// <param name="context">Контекст просмотра.</param>
        /// <param name="result">При успешном возвращении содержит значение представления.</param>
        protected abstract Boolean TryCreateView(ViewContext context, out TView result);

        /// <summary>Пытается получить значение представления, без его создания.</summary>
        /// <returns>Возвращает значение, показывающее, получено ли значение представления.</returns>
        /// <param name="result">При успешном возвращении содержит созданное значение представления.</param>
        public Boolean TryGetExistingView(out TView result) {
            // The base lookup may hold a control of another type. The "as" cast turns a mismatch
            // into null, so the method reports false instead of throwing.
            Control temp;

            result = base.TryGetExistingView(out temp) ? temp as TView : null;

            return result != null;
        }
        /// <summary>Пытается получить или создать значение представления.</summary>
        /// <returns>Возвращает значение, показывающее, получено ли значение представления.</returns>
        /// <param name="context">Контекст просмотра.</param>
        /// <param name="result">При успешном возвращении содержит значение представления.</param>
        public Boolean TryGetOrCreateView(ViewContext context, out TView result) {
            Control temp;

            result = base.TryGetOrCreateView(context, out temp) ? temp as TView : null;

            return result != null;
        }

        /// <summary>
        /// Sealed so that derived classes override the typed overload instead. The cast throws
        /// InvalidCastException if a control that is not a TView arrives here.
        /// </summary>
        protected sealed override void DestroyView(Control value) {
            this.DestroyView((TView)value);
        }
        protected virtual void DestroyView(TView value) {
            base.DestroyView(value);
        }
        protected virtual void OnViewCreated(TView value) {
            base.OnViewCreated(value);
        }

        /// <summary>
        /// Sealed for the same reason as DestroyView. Derived classes hook the typed OnViewCreated.
        /// </summary>
        protected sealed override void OnViewCreated(Control value) {
            this.OnViewCreated((TView)value);
        }
        /// <summary>
        /// Bridges the base's untyped creation to the typed abstract TryCreateView. A null view
        /// counts as failure even when the override returns true.
        /// </summary>
        protected sealed override Boolean TryCreateView(ViewContext context, out Control result) {
            TView temp;
            result = this.TryCreateView(context, out temp) ? temp : null;

            return result != null;
        }
    }
}
