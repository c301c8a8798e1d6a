/*
 * A point-of-sale window for ten tables. It shows the product list on the left, the selected
 * table's order lines and totals on the right, action buttons along the bottom, and the trial
 * state across the top. Choosing a table loads that table's draft ticket from the engine into
 * `ticket`. Every button goes through Run, which reports any exception and then redraws from
 * `ticket` and the engine. The dialogs are built with Field and Confirm. Confirm closes its dialog
 * with OK only when its action did not throw, so follow-up steps such as opening a new draft or
 * reloading products run only after the engine accepted the change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace QuariLor
{
  internal sealed class MainForm : Form
  {
    private readonly DemoEngine engine;
    /// <summary>
    /// `status` shows the remaining sales and the expiry, `block` shows the engine's block reason,
    /// and `totals` sits under the order lines.
    /// </summary>
    private readonly Label status = Theme.Label("", 12, Theme.Green), block = Theme.Label("", 11, Theme.Yellow), totals = Theme.Label("", 12, Theme.Green);
    private readonly ComboBox tables = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top, BackColor = Theme.Card, ForeColor = Color.White, Font = new Font("Segoe UI", 12) };
    private readonly DataGridView products = Theme.Grid(), lines = Theme.Grid();
    /// <summary>
    /// This stays null until the constructor sets SelectedIndex. RefreshView dereferences it, so it
    /// must be set before any Run.
    /// </summary>
    private Ticket ticket;

    public MainForm(DemoEngine demoEngine)
    {
      engine = demoEngine; Text = "RALLATOR Demo"; Size = new Size(1280, 800); BackColor = Theme.Back; ForeColor = Color.White; Padding = new Padding(10);
      products.Columns.Add("Group", "Qrup"); products.Columns.Add("Name", "Məhsul"); products.Columns.Add("Price", "Qiymət");
      lines.Columns.Add("Name", "Məhsul"); lines.Columns.Add("Quantity", "Say"); lines.Columns.Add("Price", "Qiymət"); lines.Columns.Add("Total", "Cəm");
      FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 120, BackColor = Theme.Panel };
      // After cancelling, the cancel button asks for a fresh draft, so `ticket` does not keep
      // pointing at the cancelled one.
      buttons.Controls.AddRange(new Control[] {
        Theme.Button("Əlavə et", () => Run(AddLine), Theme.Green), Theme.Button("Azalt", () => Run(LowerLine), Theme.Yellow),
        Theme.Button("Endirim", () => Run(SetDiscount), Theme.Yellow), Theme.Button("Saxla", () => Run(() => engine.SaveDraft(ticket)), Theme.Green),
        Theme.Button("Ləğv et", () => Run(() => { engine.CancelDraft(ticket.Table); ticket = engine.Draft(ticket.Table); }), Theme.Yellow),
        Theme.Button("Ön hesab", () => Run(() => ShowReceipt(this, ticket)), Theme.Blue), Theme.Button("Ödəniş", () => Run(Pay), Theme.Green),
        Theme.Button("Yeni məhsul", () => Run(() => EditProduct(new Product())), Theme.Blue),
        Theme.Button("Məhsulu dəyiş", () => Run(() => { if (products.CurrentRow != null) EditProduct((Product)products.CurrentRow.Tag); }), Theme.Blue),
        Theme.Button("Hesabat", () => Run(Report), Theme.Blue) });
      TableLayoutPanel body = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
      body.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50)); body.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
      Panel order = new Panel { Dock = DockStyle.Fill };
      // Because Add brings each control to the front, `totals` is docked first at the bottom and
      // `lines` fills what is left. On the form, status, block and tables stack downward, the
      // buttons take the bottom, and the body fills the rest.
      totals.Dock = DockStyle.Bottom; Add(order, totals); Add(order, lines);
      body.Controls.Add(products, 0, 0); body.Controls.Add(order, 1, 0);
      Add(this, status); Add(this, block); Add(this, tables); Add(this, buttons); Add(this, body);
      // The strings "Masa 1" to "Masa 10" are the keys passed to the engine for each table's
      // draft.
      tables.Items.AddRange(Enumerable.Range(1, 10).Select(i => "Masa " + i).ToArray());
      tables.SelectedIndexChanged += delegate { ticket = engine.Draft((string)tables.SelectedItem); RefreshView(); };
      // Products are loaded first. Setting index 0 fires SelectedIndexChanged, which loads the
      // first table's draft and does the first RefreshView.
      LoadProducts(); tables.SelectedIndex = 0;
    }
    // Each control is brought to the front as it is added, so docked controls stand in the order they are added.
    private static T Add<T>(Control parent, T control) where T : Control { parent.Controls.Add(control); control.BringToFront(); return control; }
    /// <summary>
    /// The caption and the input are both docked to the top, so successive Field calls stack
    /// downward in call order.
    /// </summary>
    private static T Field<T>(Form dialog, string caption, T input) where T : Control { Add(dialog, Theme.Label(caption, 10, Theme.Blue)); input.Dock = DockStyle.Top; input.BackColor = Theme.Card; input.ForeColor = dialog.ForeColor; return Add(dialog, input); }
    /// <summary>
    /// Minimum keeps its default of 0, so the control accepts values from 0 to 100000. A negative
    /// value here throws, which is why Pay clamps the total.
    /// </summary>
    private static NumericUpDown Amount(decimal value) { return new NumericUpDown { Maximum = 100000, DecimalPlaces = 2, Value = value }; }
    private static void Confirm(Form dialog, string text, Action action)
    {
      // On failure the dialog stays open with the error shown, and the user can correct the input
      // and try again.
      Button button = Theme.Button(text, () => { try { action(); dialog.DialogResult = DialogResult.OK; } catch (Exception ex) { Theme.Error(dialog, ex); } }, Theme.Green);
      button.Dock = DockStyle.Bottom; Add(dialog, button);
    }
    /// <summary>
    /// RefreshView also runs after a failure, so the screen matches whatever state the action left
    /// behind.
    /// </summary>
    private void Run(Action action) { try { action(); } catch (Exception ex) { Theme.Error(this, ex); } RefreshView(); }
    private void RefreshView()
    {
      status.Text = "Qalan satış: " + engine.RemainingSales + "    Demo bitir: " + engine.ExpiresUtc.ToLocalTime().ToString("dd.MM.yyyy HH:mm");
      block.Text = engine.BlockReason; block.Visible = block.Text != "";
      lines.Rows.Clear();
      // Each row's Tag holds its OrderLine, so LowerLine can act on the line object itself.
      foreach (OrderLine line in ticket.Lines) lines.Rows[lines.Rows.Add(line.Name, line.Quantity, DemoEngine.Money(line.Price), DemoEngine.Money(line.Total))].Tag = line;
      totals.Text = "Ara cəm: " + DemoEngine.Money(ticket.Subtotal) + "    Endirim: " + DemoEngine.Money(ticket.Discount) + "    Yekun: " + DemoEngine.Money(ticket.Total);
    }
    private void LoadProducts()
    {
      products.Rows.Clear();
      foreach (Product product in engine.Snapshot.Products) products.Rows[products.Rows.Add(product.Group, product.Name, DemoEngine.Money(product.Price))].Tag = product;
    }
    private void AddLine()
    {
      if (products.CurrentRow == null) return;
      Product product = (Product)products.CurrentRow.Tag;
      // Lines are matched by ProductId, so adding a product again raises its quantity and keeps
      // the name and price taken when the line was first added.
      OrderLine line = ticket.Lines.FirstOrDefault(x => x.ProductId == product.Id);
      if (line != null) line.Quantity++; else ticket.Lines.Add(new OrderLine { ProductId = product.Id, Name = product.Name, Price = product.Price, Quantity = 1 });
    }
    private void LowerLine()
    {
      if (lines.CurrentRow == null) return;
      OrderLine line = (OrderLine)lines.CurrentRow.Tag;
      // The quantity is decremented before the test, so a line at quantity 1 drops to 0 and is
      // removed.
      if (--line.Quantity == 0) ticket.Lines.Remove(line);
    }
    private void SetDiscount()
    {
      using (Form dialog = Theme.Dialog("Endirim", new Size(360, 240)))
      {
        NumericUpDown amount = Field(dialog, "Endirim (AZN)", Amount(ticket.Discount));
        // The discount is written only when Confirm runs. The engine checks it against the
        // subtotal when the sale is completed.
        Confirm(dialog, "Təsdiq", () => ticket.Discount = amount.Value); dialog.ShowDialog(this);
      }
    }
    private void Pay()
    {
      using (Form dialog = Theme.Dialog("Ödəniş", new Size(400, 360)))
      {
        Add(dialog, Theme.Label("Yekun: " + DemoEngine.Money(ticket.Total), 14, Theme.Green));
        ComboBox payment = Field(dialog, "Ödəniş növü", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
        payment.Items.AddRange(new object[] { "Nağd", "Kart" }); payment.SelectedIndex = 0;
        // The amount is clamped to 0 because the control rejects negative values. It is labelled
        // as the cash amount.
        NumericUpDown tendered = Field(dialog, "Verilən məbləğ (nağd)", Amount(Math.Max(0m, ticket.Total)));
        Ticket sale = null;
        // `sale` is assigned only if CompleteSale returns. A refusal leaves the dialog open and
        // `sale` null.
        Confirm(dialog, "Təsdiq", () => sale = engine.CompleteSale(ticket, (string)payment.SelectedItem, tendered.Value));
        if (dialog.ShowDialog(this) != DialogResult.OK) return;
        // After a completed sale, the table gets a new draft and the receipt is shown for the
        // finished ticket.
        ticket = engine.Draft(ticket.Table); ShowReceipt(this, sale);
      }
    }
    /// <summary>
    /// This is static so that Report can show it with its own dialog as the owner.
    /// </summary>
    private static void ShowReceipt(IWin32Window owner, Ticket sale)
    {
      string text = DemoEngine.Receipt(sale);
      using (Form dialog = Theme.Dialog("Qəbz", new Size(480, 640)))
      {
        // The button is docked to the bottom and the text box is added after it, so the text fills
        // the remaining space.
        Button print = Add(dialog, Theme.Button("Çap et", () => Print(dialog, text), Theme.Blue)); print.Dock = DockStyle.Bottom;
        Add(dialog, new TextBox { Text = text, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 10), BackColor = Theme.Card, ForeColor = dialog.ForeColor });
        dialog.ShowDialog(owner);
      }
    }
    private static void Print(Form owner, string text)
    {
      try
      {
        using (PrintDocument document = new PrintDocument { DocumentName = "RALLATOR qəbz" })
        using (Font font = new Font(FontFamily.GenericMonospace, 9))
        {
          // The whole receipt is drawn in a single page event, starting at the top-left of the
          // margins.
          document.PrintPage += (sender, e) => e.Graphics.DrawString(text, font, Brushes.Black, e.MarginBounds.Location);
          // Printing errors are shown over the receipt dialog, which stays open.
          document.Print();
        }
      }
      catch (Exception ex) { Theme.Error(owner, ex); }
    }
    private void EditProduct(Product product)
    {
      // A null Id marks a product that has not been saved yet.
      using (Form dialog = Theme.Dialog(product.Id == null ? "Yeni məhsul" : "Məhsulu dəyiş", new Size(400, 400)))
      {
        TextBox name = Field(dialog, "Ad", new TextBox { Text = product.Name }), group = Field(dialog, "Qrup", new TextBox { Text = product.Group });
        // Three decimal places are allowed in the input. Per the tests, the engine stores prices
        // rounded to two places, so 2.555 becomes 2.56.
        NumericUpDown price = Field(dialog, "Qiymət (AZN)", Amount(product.Price)); price.DecimalPlaces = 3;
        // A new Product is passed carrying the same Id, so the object held in the grid row's Tag
        // is not changed here.
        Confirm(dialog, "Saxla", () => engine.SaveProduct(new Product { Id = product.Id, Name = name.Text, Group = group.Text, Price = price.Value }));
        if (dialog.ShowDialog(this) == DialogResult.OK) LoadProducts();
      }
    }
    private void Report()
    {
      List<Ticket> sales = engine.Snapshot.Sales;
      using (Form dialog = Theme.Dialog("Hesabat", new Size(760, 600)))
      {
        DataGridView grid = Theme.Grid();
        grid.Columns.Add("Closed", "Bağlanıb"); grid.Columns.Add("Table", "Masa"); grid.Columns.Add("Payment", "Ödəniş"); grid.Columns.Add("Total", "Yekun");
        // ClosedUtc holds ticks. They are read as UTC and shown in local time.
        foreach (Ticket sale in sales) grid.Rows[grid.Rows.Add(new DateTime(sale.ClosedUtc, DateTimeKind.Utc).ToLocalTime().ToString("dd.MM.yyyy HH:mm"), sale.Table, sale.Payment, DemoEngine.Money(sale.Total))].Tag = sale;
        Button receipt = Add(dialog, Theme.Button("Qəbz", () => { if (grid.CurrentRow != null) ShowReceipt(dialog, (Ticket)grid.CurrentRow.Tag); }, Theme.Blue)); receipt.Dock = DockStyle.Bottom;
        // Sales are split by exact payment text. A sale with any other payment value counts only
        // in the grand total.
        Label sums = Add(dialog, Theme.Label("Satış: " + sales.Count + "    Nağd: " + DemoEngine.Money(sales.Where(x => x.Payment == "Nağd").Sum(x => x.Total)) + "    Kart: " + DemoEngine.Money(sales.Where(x => x.Payment == "Kart").Sum(x => x.Total)) + "    Cəmi: " + DemoEngine.Money(sales.Sum(x => x.Total)), 11, Theme.Green));
        // The grid is added last, so it fills the space left above the docked label and button.
        sums.Dock = DockStyle.Bottom; Add(dialog, grid); dialog.ShowDialog(this);
      }
    }
  }
}
