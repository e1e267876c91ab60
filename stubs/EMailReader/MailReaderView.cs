// Stand-in for the mail reader viewer plug-in that ships outside this program: the IEMailReader that 012's
// MailReaderPage and 014's MailViewerWindow import with MEF from Extensions\Visual. A WPF control that shows the
// message it is given, by SourceUri (the .eml file) or by MessageEntity (the LumiSoft.Net.Mime.Mime that 012 hands
// and reads back; the LumiSoft.Net stand-in parses with MimeKit): its From, To, Subject, Date and text body.
// IsAlreadyExpanded, which the hosts set when they take the reader, opens the header block. Only the members the
// hosts call.
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.VShell.Interfaces;
using LumiSoft.Net.Mime;

namespace EMailReader {
	[Export(typeof(IEMailReader))]
	public class MailReaderView : UserControl, IEMailReader {
		readonly TextBlock from = new TextBlock(), to = new TextBlock(), date = new TextBlock();
		readonly TextBlock subject = new TextBlock { FontWeight = FontWeights.Bold };
		readonly Expander header = new Expander();
		readonly TextBox body = new TextBox { IsReadOnly = true, TextWrapping = TextWrapping.Wrap, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
		Uri sourceUri;
		Mime message;

		public MailReaderView() {
			var fields = new Grid();
			fields.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			fields.ColumnDefinitions.Add(new ColumnDefinition());
			AddRow(fields, "From:", from);
			AddRow(fields, "To:", to);
			AddRow(fields, "Date:", date);
			header.Header = subject;
			header.Content = fields;

			var panel = new DockPanel();
			DockPanel.SetDock(header, Dock.Top);
			panel.Children.Add(header);
			panel.Children.Add(body);
			Content = panel;
		}

		static void AddRow(Grid grid, string label, TextBlock value) {
			int row = grid.RowDefinitions.Count;
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			var name = new TextBlock { Text = label, Margin = new Thickness(0, 0, 8, 0) };
			Grid.SetRow(name, row);
			Grid.SetRow(value, row);
			Grid.SetColumn(value, 1);
			grid.Children.Add(name);
			grid.Children.Add(value);
		}

		/// <summary>The .eml file: setting it reads the message, which MessageEntity then hands out.</summary>
		public Uri SourceUri {
			get { return sourceUri; }
			set {
				sourceUri = value;
				MessageEntity = value == null ? null : Mime.Parse(value.LocalPath);
			}
		}

		/// <summary>The message shown, a LumiSoft.Net.Mime.Mime; anything else shows nothing.</summary>
		public object MessageEntity {
			get { return message; }
			set {
				message = value as Mime;
				MimeEntity entity = message == null ? null : message.MainEntity;
				from.Text = entity == null ? "" : entity.From.ToAddressListView();
				to.Text = entity == null ? "" : entity.To.ToAddressListView();
				subject.Text = entity == null ? "" : entity.Subject ?? "";
				date.Text = entity == null ? "" : entity.Date.ToString();
				body.Text = message == null ? "" : message.BodyText ?? "";
			}
		}

		/// <summary>Whether the header block (From, To, Date) is open.</summary>
		public bool IsAlreadyExpanded {
			get { return header.IsExpanded; }
			set { header.IsExpanded = value; }
		}
	}
}
