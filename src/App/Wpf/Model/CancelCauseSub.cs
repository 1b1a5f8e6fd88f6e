using System;
using CancelPlugin.App.Wpf.Interface;
using ReactiveUI;

namespace CancelPlugin.App.Wpf.Model
{
    /// <inheritdoc />
    public class CancelCauseSub : ICancelCauseSub
    {
        /// <inheritdoc />
        public Guid OrderId { get; set; }

        /// <inheritdoc />
        public Guid? CauseId { get; set; }

        /// <inheritdoc />
        public string Comment { get; set; }

        /// <inheritdoc />
        public IScreen Screen { get; set; }

        /// <inheritdoc />
        public double HeightControl { get; set; }
    }
}
