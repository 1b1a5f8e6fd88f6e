// Пример для Windows: играет роль iiko Front — заполняет iiko Front в памяти заказами доставки и причинами отмены
// и создаёт класс плагина, как это делает iiko Front.
using System;
using System.IO;
using CancelPlugin;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.InMemory;

internal static class Program
{
    /// <summary>
    /// Each NewOrder call pre-increments this value. The two startup orders therefore get numbers
    /// 101 and 102, and each "n" adds 103, 104 and so on.
    /// </summary>
    private static int _orderNumber = 100;

    private static void Main()
    {
        // CreateDirectory returns the existing folder if Configs is already there, so a rerun
        // keeps whatever files that folder holds.
        var front = new InMemoryFront(Directory.CreateDirectory("Configs").FullName)
        {
            PermissionGranted = true,
            NextNumber = 20,
            NextText = "Яндекс"
        };
        // The causes and the first two orders exist before the plugin class is constructed below.
        front.CancelCauses.Add(new DeliveryCancelCause { Name = "Клиент отказался" });
        front.CancelCauses.Add(new DeliveryCancelCause { Name = "Ошибка оператора" });
        // This is a courier order due in 40 minutes and a DeliveryByClient order due in 90. Both
        // times are counted from DateTime.Now when NewOrder runs.
        front.AddOrder(NewOrder(OrderServiceTypes.DeliveryByCourier, 40));
        front.AddOrder(NewOrder(OrderServiceTypes.DeliveryByClient, 90));

        var plugin = new CancelOrderPlugin();
        Console.WriteLine("s — настройки плагина, n — новый заказ доставки, пустая строка — выход");
        string line;
        // ReadLine returns null at end of input, so the loop stops on that as well as on an empty
        // line. Input other than "s" or "n" is ignored.
        while (!string.IsNullOrEmpty(line = Console.ReadLine()))
        {
            if (line == "s")
                front.PressPluginsMenuButton("Конфигурация плагина отмены заказа");
            if (line == "n")
                front.AddOrder(NewOrder(OrderServiceTypes.DeliveryByCourier, 60));
        }

        plugin.Dispose();
        // iiko Front завершает свой процесс после выгрузки плагина.
        Environment.Exit(0);
    }

    private static DeliveryOrder NewOrder(OrderServiceTypes type, int minutes)
    {
        var order = new DeliveryOrder
        {
            Number = ++_orderNumber,
            OrderType = new OrderType { OrderServiceType = type },
            ExpectedDeliverTime = DateTime.Now.AddMinutes(minutes),
            ResultSum = 1250,
            Zone = "Центр",
            OriginName = "Яндекс",
            Comment = "Позвонить за 10 минут"
        };
        // The two Cost values, 650 and 600, add up to the ResultSum of 1250 set above.
        order.Items.Add(new OrderProductItem { Product = new Product { Name = "Пицца Маргарита", MeasuringUnitName = "шт" }, Amount = 1, Cost = 650 });
        order.Items.Add(new OrderProductItem { Product = new Product { Name = "Салат Цезарь", MeasuringUnitName = "шт" }, Amount = 2, Cost = 600 });
        return order;
    }
}
