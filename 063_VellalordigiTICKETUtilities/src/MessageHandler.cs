/*
 * Shows information, warnings, errors and questions through one private Show method. Show raises
 * MessageOpening, asks DisplayHandler to show the message when one is set and otherwise shows a
 * plain MessageBox, then raises MessageClosing. ShowQuestion with a QuestionType maps it to
 * buttons and maps the DialogResult back to a QuestionResult. Both events are static and are
 * raised with a null sender.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Shows messages and questions to the user through DisplayHandler (a plain MessageBox until the
	/// UI sets its own), raising MessageOpening and MessageClosing around each one.
	/// </summary>
	public static class MessageHandler
	{
		public static event EventHandler MessageOpening;
		public static event EventHandler MessageClosing;

		public static IMessageDisplayHandler DisplayHandler { get; set; }

		public static void ShowInfo(string message, string title)
		{
			Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// This overload passes on only message and title, so it shows the same box as
		/// ShowInfo(message, title).
		/// </summary>
		public static void ShowInfo(string message, string title, CultureInfo culture)
		{
			ShowInfo(message, title);
		}

		public static void ShowWarning(string message, string title)
		{
			Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public static void ShowWarning(string message, string title, CultureInfo culture)
		{
			ShowWarning(message, title);
		}

		public static void ShowCritical(string message, string title)
		{
			Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void ShowCritical(string message, string title, CultureInfo culture)
		{
			ShowCritical(message, title);
		}

		public static void ShowValidation(ValidationResult result)
		{
			ShowWarning(result.ErrorMessage, "Validation");
		}

		public static DialogResult ShowQuestion(string message, string title, MessageBoxButtons buttons)
		{
			return Show(message, title, buttons, MessageBoxIcon.Question);
		}

		public static QuestionResult ShowQuestion(string message, string title, QuestionType type)
		{
			MessageBoxButtons buttons;
			switch (type)
			{
				case QuestionType.OkCancel: buttons = MessageBoxButtons.OKCancel; break;
				case QuestionType.AbortRetryIgnore: buttons = MessageBoxButtons.AbortRetryIgnore; break;
				case QuestionType.YesNoCancel: buttons = MessageBoxButtons.YesNoCancel; break;
				case QuestionType.RetryCancel: buttons = MessageBoxButtons.RetryCancel; break;
				default: buttons = MessageBoxButtons.YesNo; break;
			}
			switch (ShowQuestion(message, title, buttons))
			{
				case DialogResult.OK: return QuestionResult.Ok;
				case DialogResult.Abort: return QuestionResult.Abort;
				case DialogResult.Retry: return QuestionResult.Retry;
				case DialogResult.Ignore: return QuestionResult.Ignore;
				case DialogResult.Yes: return QuestionResult.Yes;
				case DialogResult.No: return QuestionResult.No;
				default: return QuestionResult.Cancel;
			}
		}

		private static DialogResult Show(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			MessageOpening?.Invoke(null, EventArgs.Empty);
			try
			{
				var handler = DisplayHandler;
				return handler != null
					? handler.Display(message, title, buttons, icon, MessageBoxDefaultButton.Button1)
					: MessageBox.Show(message, title, buttons, icon);
			}
			finally
			{
				// The finally block raises MessageClosing even when the handler or MessageBox
				// throws, so listeners always see a closing for each opening.
				MessageClosing?.Invoke(null, EventArgs.Empty);
			}
		}
	}
}
