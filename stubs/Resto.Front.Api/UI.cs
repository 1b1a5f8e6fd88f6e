// Заглушка API iiko Front (пакет Resto.Front.Api не раздаётся): диалоги iiko Front и исключения операций.
using System;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Data.View;

namespace Resto.Front.Api.UI
{
    /// <summary>
    /// Диалоги iiko Front.
    /// </summary>
    public interface IViewManager
    {
        /// <summary>
        /// Проверить право; null, если в праве отказано.
        /// </summary>
        ICredentials ShowCheckPermissionPopup(string permissionCode, bool ignoreOverride);
        IInputDialogResult ShowInputDialog(string title, InputDialogTypes types, int initialNumber);
        string ShowKeyboard(string caption, string initialText, bool isMultiline, int maxTextLength, bool capitalize, bool isPassword);
    }

    /// <summary>
    /// Принтер чеков.
    /// </summary>
    public interface IReceiptPrinter
    {
    }
}

namespace Resto.Front.Api.Data.View
{
    public enum InputDialogTypes
    {
        Number
    }

    public interface IInputDialogResult
    {
    }

    public class NumberInputDialogResult : IInputDialogResult
    {
        public NumberInputDialogResult(int number) => Number = number;

        public int Number { get; }
    }
}

namespace Resto.Front.Api.Exceptions
{
    public class ConstraintViolationException : Exception
    {
    }

    public class CannotCancelNotNewDeliveryException : Exception
    {
    }
}
