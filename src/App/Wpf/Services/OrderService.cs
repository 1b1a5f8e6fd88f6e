using System;
using System.Linq;
using System.Reactive.Linq;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Model;
using DynamicData;
using Resto.Front.Api;

namespace CancelPlugin.App.Wpf.Services
{
    /// <inheritdoc />
    public class OrderService : IOrderService
    {
        /// <summary>
        /// Причина отмены "Блюда нет".
        /// </summary>
        private const string NoDishCause = "Блюда нет";

        /// <summary>
        /// Причина отмены при переносе времени доставки; в списке причин не показывается.
        /// </summary>
        private const string TransferCause = "Перенос времени доставки";

        /// <summary>
        /// Причины отмены доставки.
        /// </summary>
        private readonly SourceList<DeliveryCancelCauseDto> _causeList = new SourceList<DeliveryCancelCauseDto>();

        /// <summary>
        /// Конструктор: загружает причины отмены iiko и добавляет недостающие причины плагина.
        /// </summary>
        /// <param name="operations">Сервис операций iiko.</param>
        public OrderService(IOperationService operations)
        {
            var causes = operations.GetDeliveryCancelCauses()
                .Select(q => new DeliveryCancelCauseDto { Id = q.Id, Name = q.Name, IsVisible = q.Name != TransferCause })
                .ToList();
            var firstCauseId = causes.FirstOrDefault()?.Id ?? Guid.Empty;

            foreach (var name in new[] { NoDishCause, TransferCause }.Where(n => causes.All(q => q.Name != n)))
                causes.Add(new DeliveryCancelCauseDto
                {
                    Id = firstCauseId,
                    Name = name,
                    IsVisible = name != TransferCause,
                    IsVirtual = true
                });

            _causeList.AddRange(causes);
        }

        /// <inheritdoc />
        public DeliveryCancelCauseDto GetCancelCause(string name) => _causeList.Items.FirstOrDefault(q => q.Name == name);

        /// <inheritdoc />
        public IObservable<IChangeSet<DeliveryCancelCauseDto>> CauseListConnect() => _causeList.Connect();

        /// <inheritdoc />
        public IObservable<IChangeSet<IOrderModel>> OrderListConnect() => Observable.Empty<IChangeSet<IOrderModel>>();
    }
}
