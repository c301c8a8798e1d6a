/*
 * A demo point-of-sale core keeps a product catalog, open per-table order drafts and closed sales
 * in one DemoState, and stops working after seven days or twenty sales. DemoEngine loads state
 * through an IStateStore when it is constructed. Each change copies the state with a JSON round
 * trip, edits the copy and passes it to Commit, which advances the revision and last-seen time,
 * validates, saves, and only then swaps the copy in. ProtectedStateStore encrypts the JSON for the
 * current Windows user and writes the same bytes to a file and to a registry value, then
 * reconciles the two on load. Theme builds the dark-styled WinForms controls and dialogs.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace QuariLor
{
  public sealed class Product { public string Id { get; set; } public string Name { get; set; } public string Group { get; set; } public decimal Price { get; set; } }
  /// <summary>
  /// Total is computed rather than stored: a price of 4.50 with quantity 3 gives 13.50.
  /// </summary>
  public sealed class OrderLine { public string ProductId { get; set; } public string Name { get; set; } public decimal Price { get; set; } public int Quantity { get; set; } public decimal Total { get { return Price * Quantity; } } }
  public sealed class Ticket
  {
    /// <summary>
    /// Times are UTC DateTime ticks. ClosedUtc stays 0 while the ticket is a draft, and Receipt
    /// falls back to OpenedUtc in that case.
    /// </summary>
    public string Id { get; set; } public string Table { get; set; } public long OpenedUtc { get; set; } public long ClosedUtc { get; set; }
    public string Payment { get; set; } public decimal Discount { get; set; } public decimal Tendered { get; set; } public List<OrderLine> Lines { get; set; }
    public decimal Subtotal { get { return Lines.Sum(x => x.Total); } }
    public decimal Total { get { return Math.Round(Subtotal - Discount, 2); } }
    public decimal Change { get { return Math.Max(0m, Tendered - Total); } }
    public Ticket() { Lines = new List<OrderLine>(); }
  }
  public sealed class DemoState
  {
    /// <summary>
    /// Revision rises by one on every Commit and decides which stored copy is newer. LastSeenUtc is
    /// the latest clock reading recorded and is used to detect a clock set backwards.
    /// </summary>
    public int Version { get; set; } public string InstallationId { get; set; } public long StartedUtc { get; set; } public long LastSeenUtc { get; set; } public long Revision { get; set; }
    public List<Product> Products { get; set; } public List<Ticket> Drafts { get; set; } public List<Ticket> Sales { get; set; }
  }

  public interface IClock { DateTime UtcNow { get; } }
  public interface IStateStore { DemoState Load(); void Save(DemoState state); }
  public sealed class SystemClock : IClock { public DateTime UtcNow { get { return DateTime.UtcNow; } } }
  public static class StateCodec
  {
    /// <summary>
    /// A new serializer is built per call with an 8 MiB JSON length cap, so a larger state fails to
    /// encode or decode.
    /// </summary>
    private static JavaScriptSerializer Serializer()
    {
      JavaScriptSerializer serializer = new JavaScriptSerializer();
      serializer.MaxJsonLength = 8 * 1024 * 1024;
      return serializer;
    }
    public static string Encode(DemoState state) { return Serializer().Serialize(state); }
    public static DemoState Decode(string text) { return Serializer().Deserialize<DemoState>(text); }
    /// <summary>
    /// Copy is a deep clone, so the result shares no lists or tickets with the input. The engine
    /// relies on this to edit a copy and drop it if saving fails.
    /// </summary>
    public static DemoState Copy(DemoState state) { return Decode(Encode(state)); }
  }

  public sealed class ProtectedStateStore : IStateStore
  {
    /// <summary>
    /// The same entropy bytes must be passed to Unprotect as to Protect, so changing them makes
    /// every existing file and registry copy unreadable.
    /// </summary>
    private static readonly byte[] Entropy = Encoding.UTF8.GetBytes("ENTROPY-PLACEHOLDER");
    private readonly string file;
    private readonly string registryPath;
    /// <summary>
    /// State is kept twice: in trial.dat under the given directory and in the value "State" under
    /// the given HKCU subkey.
    /// </summary>
    public ProtectedStateStore(string directory, string key)
    {
      file = Path.Combine(directory, "trial.dat");
      registryPath = key;
    }
    /// <summary>
    /// CurrentUser scope ties decryption to the Windows user profile that wrote the data.
    /// </summary>
    private static byte[] Pack(DemoState state)
    {
      byte[] bytes = Encoding.UTF8.GetBytes(StateCodec.Encode(state));
      return ProtectedData.Protect(bytes, Entropy, DataProtectionScope.CurrentUser);
    }
    /// <summary>
    /// Wrong user, altered bytes and bad JSON all surface as one InvalidOperationException, with
    /// the cause kept as the inner exception.
    /// </summary>
    private static DemoState Unpack(byte[] data)
    {
      try
      {
        byte[] bytes = ProtectedData.Unprotect(data, Entropy, DataProtectionScope.CurrentUser);
        return StateCodec.Decode(Encoding.UTF8.GetString(bytes));
      }
      catch (Exception ex)
      {
        throw new InvalidOperationException("Demo lisenziya faylı zədələnib və ya bu Windows istifadəçisinə aid deyil. RALLATOR dəstəyi ilə əlaqə saxlayın.", ex);
      }
    }
    /// <summary>
    /// Returns null only when neither copy exists, which DemoEngine takes as a fresh trial. When
    /// both exist, they must share InstallationId and StartedUtc, and the higher Revision wins.
    /// </summary>
    public DemoState Load()
    {
      byte[] fileData = File.Exists(file) ? File.ReadAllBytes(file) : null;
      object registryValue;
      using (RegistryKey root = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registryPath))
        registryValue = root == null ? null : root.GetValue("State");
      // A registry value of any other type, such as a string, is treated as damage rather than as
      // absence.
      if (registryValue != null && !(registryValue is byte[]))
        throw new InvalidOperationException("Demo lisenziya qeydi zədələnib.");
      byte[] registryData = registryValue as byte[];
      if (fileData == null && registryData == null) return null;
      DemoState fromFile = fileData == null ? null : Unpack(fileData);
      DemoState fromRegistry = registryData == null ? null : Unpack(registryData);
      // With only one copy present, that copy is used unchanged.
      DemoState selected = fromFile ?? fromRegistry;
      if (fromFile != null && fromRegistry != null)
      {
        if (fromFile.InstallationId != fromRegistry.InstallationId || fromFile.StartedUtc != fromRegistry.StartedUtc) throw new InvalidOperationException("Demo lisenziya qeydləri uyğun gəlmir.");
        // On equal revisions the file copy is chosen, and the pair passes only if both encode to
        // identical JSON.
        selected = fromFile.Revision >= fromRegistry.Revision ? fromFile : fromRegistry;
        DemoState older = fromFile.Revision >= fromRegistry.Revision ? fromRegistry : fromFile;
        // Partial failure can leave one envelope or the other behind. Accept the newest valid one,
        // but reject contradictory histories that would undo sales or reset the trial clock.
        if (selected.LastSeenUtc < older.LastSeenUtc || selected.Sales.Count < older.Sales.Count ||
            (selected.Revision == older.Revision && StateCodec.Encode(selected) != StateCodec.Encode(older)))
          throw new InvalidOperationException("Demo tarixçəsinin geri qaytarılması aşkarlandı.");
      }
      // Whichever copy is chosen must pass full validation before it is used.
      DemoEngine.ValidateState(selected);
      // Writing the chosen state back brings a missing or older copy level with it before the
      // engine runs.
      Save(selected);
      return selected;
    }
    /// <summary>
    /// The file is replaced first and the registry second. If the registry write fails, the file
    /// holds the higher revision, which Load then prefers.
    /// </summary>
    public void Save(DemoState state)
    {
      Directory.CreateDirectory(Path.GetDirectoryName(file));
      byte[] packed = Pack(state);
      // The random temp name avoids collisions, and CreateNew fails rather than overwrite an
      // existing file.
      string temp = file + "." + Guid.NewGuid().ToString("N") + ".tmp";
      try
      {
        using (FileStream stream = new FileStream(temp, FileMode.CreateNew, FileAccess.Write, FileShare.None))
        {
          stream.Write(packed, 0, packed.Length);
          // Flush(true) pushes the bytes to disk before the swap, so a crash does not leave
          // trial.dat pointing at unwritten data.
          stream.Flush(true);
        }
        // File.Replace needs an existing destination, so the first save moves the temp file into
        // place instead.
        if (File.Exists(file)) File.Replace(temp, file, null); else File.Move(temp, file);
        using (RegistryKey root = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(registryPath))
        {
          root.SetValue("State", packed, RegistryValueKind.Binary);
          root.Flush();
        }
      }
      finally
      {
        // Do not remove the registry copy here: after a partial first write it may be the only evidence
        // that the clock/history already existed. If the app never persisted state, no copy can exist.
        if (File.Exists(temp)) File.Delete(temp);
      }
    }
  }

  public sealed class DemoEngine
  {
    public const int DayLimit = 7;
    public const int SaleLimit = 20;
    private readonly IClock clock;
    private readonly IStateStore store;
    /// <summary>
    /// State is replaced only after a successful save, so it always matches what was last loaded or
    /// persisted.
    /// </summary>
    private DemoState state;
    /// <summary>
    /// Once set, storageFault is never cleared in this class: BlockReason reports it and Touch
    /// throws until a new engine is created.
    /// </summary>
    private bool storageFault;

    /// <summary>
    /// If the store returns nothing, a trial starting now is created with the seeded catalog and
    /// committed as revision 1. Exceptions from Load or Commit leave the constructor.
    /// </summary>
    public DemoEngine(IStateStore storage, IClock time)
    {
      store = storage; clock = time; state = store.Load();
      if (state == null)
      {
        state = new DemoState { Version = 1, InstallationId = Guid.NewGuid().ToString("N"), StartedUtc = clock.UtcNow.Ticks, LastSeenUtc = clock.UtcNow.Ticks, Revision = 0, Products = SeedProducts(), Drafts = new List<Ticket>(), Sales = new List<Ticket>() };
        Commit(StateCodec.Copy(state));
      }
      ValidateState(state); Touch();
    }
    /// <summary>
    /// Callers get a deep copy, so they cannot change engine state without going through Commit.
    /// </summary>
    public DemoState Snapshot { get { return StateCodec.Copy(state); } }
    /// <summary>
    /// ValidateState caps StartedUtc seven days below DateTime.MaxValue, so AddDays here cannot
    /// overflow.
    /// </summary>
    public DateTime ExpiresUtc { get { return new DateTime(state.StartedUtc, DateTimeKind.Utc).AddDays(DayLimit); } }
    public int RemainingSales { get { return Math.Max(0, SaleLimit - state.Sales.Count); } }
    /// <summary>
    /// Checks run in order and the first match wins. Example: with LastSeenUtc at 10:00, a clock
    /// reading of 9:59 passes but 9:57 blocks. An empty string means the engine is active.
    /// </summary>
    public string BlockReason
    {
      get
      {
        if (storageFault) return "Məlumat saxlanmadı. Proqramı bağlayıb yenidən açın; son satışın hesabatda olub-olmadığını yoxlayın.";
        if (clock.UtcNow.Ticks < state.LastSeenUtc - TimeSpan.FromMinutes(2).Ticks) return "Kompüterin tarixi geri çəkilib. Düzgün tarix və saatı bərpa edin.";
        if (clock.UtcNow >= ExpiresUtc) return "7 günlük demo müddəti bitib. Tam versiya üçün +994 00 000 00 00 ilə əlaqə saxlayın.";
        if (state.Sales.Count >= SaleLimit) return "20 satış limiti tamamlanıb. Tam versiya üçün +994 00 000 00 00 ilə əlaqə saxlayın.";
        return "";
      }
    }
    public void EnsureActive() { if (BlockReason != "") throw new InvalidOperationException(BlockReason); }
    /// <summary>
    /// LastSeenUtc only moves forward. Validation runs before the save, so invalid state never
    /// reaches storage.
    /// </summary>
    private void Commit(DemoState next)
    {
      next.LastSeenUtc = Math.Max(next.LastSeenUtc, clock.UtcNow.Ticks); next.Revision++; ValidateState(next);
      try { store.Save(next); state = next; }
      catch { storageFault = true; throw; }
    }
    public void Touch()
    {
      // Never extend the trial or roll sale-limit accounting forward after a write failure; operators
      // must restart/recover and verify any already-reported sale closing was persisted.
      if (storageFault) throw new InvalidOperationException(BlockReason);
      // A clock behind LastSeenUtc skips the write, so the stored time is never lowered. Each call
      // with a later clock costs one save.
      if (clock.UtcNow.Ticks >= state.LastSeenUtc) Commit(StateCodec.Copy(state));
    }
    public Ticket Draft(string table)
    {
      // An existing draft is returned as a copy taken from a fresh snapshot, so edits do not touch
      // stored state until SaveDraft. Otherwise a new, unsaved ticket with a new Id is returned.
      var found = state.Drafts.FirstOrDefault(x => x.Table == table);
      return found != null ? StateCodec.Copy(state).Drafts.First(x => x.Id == found.Id) : new Ticket { Id = Guid.NewGuid().ToString("N"), Table = table, OpenedUtc = clock.UtcNow.Ticks };
    }
    /// <summary>
    /// Replaces any draft for the same table, and saving a ticket with no lines simply removes that
    /// table's draft.
    /// </summary>
    public void SaveDraft(Ticket ticket)
    {
      EnsureActive(); ValidateTicket(ticket, false);
      DemoState next = StateCodec.Copy(state);
      if (next.Sales.Any(x => x.Id == ticket.Id)) throw new InvalidOperationException("Bu sifariş artıq satılıb.");
      next.Drafts.RemoveAll(x => x.Table == ticket.Table);
      if (ticket.Lines.Count > 0) next.Drafts.Add(CopyTicket(ticket));
      Commit(next);
    }
    public void CancelDraft(string table)
    {
      // Commits even when the table had no draft, which still advances Revision and LastSeenUtc.
      EnsureActive(); DemoState next = StateCodec.Copy(state); next.Drafts.RemoveAll(x => x.Table == table); Commit(next);
    }
    /// <summary>
    /// Example: for a total of 18.50, cash with 20 tendered gives 1.50 change. Card records
    /// tendered as 18.50, so change is 0. The sale is stamped with the current time, and the
    /// table's draft is removed.
    /// </summary>
    public Ticket CompleteSale(Ticket ticket, string payment, decimal tendered)
    {
      EnsureActive(); ValidateTicket(ticket, true);
      if (payment != "Nağd" && payment != "Kart") throw new InvalidOperationException("Ödəniş növünü seçin.");
      if (payment == "Nağd" && tendered < ticket.Total) throw new InvalidOperationException("Verilən məbləğ yekundan azdır.");
      DemoState next = StateCodec.Copy(state);
      // Checking the Id keeps a ticket from being counted twice toward the sale limit.
      if (next.Sales.Any(x => x.Id == ticket.Id)) throw new InvalidOperationException("Bu sifariş artıq tamamlanıb.");
      Ticket sale = CopyTicket(ticket);
      sale.ClosedUtc = clock.UtcNow.Ticks; sale.Payment = payment; sale.Tendered = payment == "Kart" ? sale.Total : tendered;
      next.Sales.Add(sale); next.Drafts.RemoveAll(x => x.Table == ticket.Table);
      Commit(next); return CopyTicket(sale);
    }
    /// <summary>
    /// Acts as an upsert by Id. An empty Id is filled in on the caller's object, so the caller sees
    /// the new Id. The price is rounded to two places, for example 4.567 becomes 4.57.
    /// </summary>
    public void SaveProduct(Product product)
    {
      EnsureActive();
      if (string.IsNullOrWhiteSpace(product.Name) || product.Name.Length > 80 || string.IsNullOrWhiteSpace(product.Group) || product.Group.Length > 40 || product.Price <= 0 || product.Price > 10000)
        throw new InvalidOperationException("Məhsul adı, qrupu və 0–10000 AZN aralığında qiymət daxil edin.");
      DemoState next = StateCodec.Copy(state);
      if (string.IsNullOrEmpty(product.Id)) product.Id = Guid.NewGuid().ToString("N");
      next.Products.RemoveAll(x => x.Id == product.Id);
      next.Products.Add(new Product { Id = product.Id, Name = product.Name.Trim(), Group = product.Group.Trim(), Price = Math.Round(product.Price, 2) });
      Commit(next);
    }
    /// <summary>
    /// Deep-clones a ticket through a JSON round trip, without the 8 MiB cap that StateCodec
    /// applies.
    /// </summary>
    public static Ticket CopyTicket(Ticket ticket)
    {
      JavaScriptSerializer serializer = new JavaScriptSerializer();
      return serializer.Deserialize<Ticket>(serializer.Serialize(ticket));
    }
    /// <summary>
    /// Allows at most 20 sales with unique Ids and one draft per table. Each sale must close
    /// between StartedUtc and LastSeenUtc with one of the two payment types. Drafts get the
    /// non-closing ticket checks.
    /// </summary>
    public static void ValidateState(DemoState data)
    {
      if (data == null || data.Version != 1 || string.IsNullOrWhiteSpace(data.InstallationId) || data.StartedUtc <= 0 || data.StartedUtc > DateTime.MaxValue.AddDays(-DayLimit).Ticks
        || data.LastSeenUtc < data.StartedUtc || data.LastSeenUtc > DateTime.MaxValue.Ticks || data.Revision < 0 || data.Sales == null || data.Drafts == null || data.Products == null || data.Sales.Count > SaleLimit
        || data.Sales.Select(x => x.Id).Distinct().Count() != data.Sales.Count || data.Drafts.Select(x => x.Table).Distinct().Count() != data.Drafts.Count)
        throw new InvalidOperationException("Demo məlumatı və ya lisenziya qeydi etibarsızdır.");
      foreach (Ticket sale in data.Sales)
      {
        ValidateTicket(sale, true);
        if (sale.ClosedUtc < data.StartedUtc || sale.ClosedUtc > data.LastSeenUtc || (sale.Payment != "Nağd" && sale.Payment != "Kart")) throw new InvalidOperationException("Satış qeydi etibarsızdır.");
      }
      foreach (Ticket draft in data.Drafts) ValidateTicket(draft, false);
    }
    /// <summary>
    /// Limits are up to 500 lines, price in (0, 10000], quantity 1–999, and discount between 0 and
    /// the subtotal. Example: a subtotal of 10 with a discount of 10 is allowed as a draft but
    /// rejected at closing, because the total is 0.
    /// </summary>
    public static void ValidateTicket(Ticket ticket, bool closing)
    {
      if (ticket == null || string.IsNullOrWhiteSpace(ticket.Id) || string.IsNullOrWhiteSpace(ticket.Table) || ticket.Lines == null || ticket.Lines.Count > 500 ||
        ticket.Lines.Any(x => string.IsNullOrWhiteSpace(x.Name) || string.IsNullOrWhiteSpace(x.ProductId) || x.Price <= 0 || x.Price > 10000 || x.Quantity <= 0 || x.Quantity > 999) ||
        ticket.Discount < 0 || ticket.Discount > ticket.Subtotal || (closing && (ticket.Lines.Count == 0 || ticket.Total <= 0)))
        throw new InvalidOperationException("Sifariş boşdur və ya məhsul / endirim məbləği düzgün deyil.");
    }
    /// <summary>
    /// The three arrays are parallel and must stay the same length. Ids DEMO-1 to DEMO-18 follow
    /// array position.
    /// </summary>
    private static List<Product> SeedProducts()
    {
      string[] names = {"Adana kabab","Lülə kabab","Toyuq şiş","Quzu tikə","Düyü plovu","Kartof fri","Mərci şorbası","Toyuq şorbası","Çoban salatı","Sezar salatı","Paytaxt salatı","Ayran","Su 0.5 L","Meyvə şirəsi","Çay dəsti","Türk qəhvəsi","Paxlava","Dondurma"};
      string[] groups = {"İsti yeməklər","İsti yeməklər","İsti yeməklər","İsti yeməklər","İsti yeməklər","İsti yeməklər","Şorbalar","Şorbalar","Salatlar","Salatlar","Salatlar","İçkilər","İçkilər","İçkilər","İçkilər","İçkilər","Desertlər","Desertlər"};
      decimal[] prices = {9,8,7,12,6,4,4,5,5,8,6,2,1.5m,3,6,4,3,4};
      return names.Select((name, i) => new Product { Id = "DEMO-" + (i + 1), Name = name, Group = groups[i], Price = prices[i] }).ToList();
    }
    /// <summary>
    /// The invoice number is the first eight characters of the Id, so the Id must have at least
    /// eight. The time is shown in local time. A draft prints its opened time and an unpaid label,
    /// and cash sales add the tendered amount and change.
    /// </summary>
    public static string Receipt(Ticket sale)
    {
      StringBuilder text = new StringBuilder();
      text.AppendLine("RALLATOR — DEMO QƏBZİ"); text.AppendLine("SINAQ ƏMƏLİYYATI • FİSKAL QƏBZ DEYİL"); text.AppendLine(new string('-', 42));
      text.AppendLine("Qaimə: " + sale.Id.Substring(0, 8).ToUpperInvariant()); text.AppendLine(sale.Table);
      text.AppendLine(new DateTime(sale.ClosedUtc == 0 ? sale.OpenedUtc : sale.ClosedUtc, DateTimeKind.Utc).ToLocalTime().ToString("dd.MM.yyyy HH:mm"));
      text.AppendLine(new string('-', 42));
      foreach (OrderLine line in sale.Lines) { text.AppendLine(line.Name); text.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0} × {1:0.00} = {2:0.00} AZN", line.Quantity, line.Price, line.Total)); }
      text.AppendLine(new string('-', 42)); text.AppendLine("Ara cəm: " + Money(sale.Subtotal)); text.AppendLine("Endirim: " + Money(sale.Discount)); text.AppendLine("YEKUN: " + Money(sale.Total));
      text.AppendLine("Ödəniş: " + (sale.Payment ?? "Hələ ödənilməyib"));
      if (sale.Payment == "Nağd") { text.AppendLine("Verilən: " + Money(sale.Tendered)); text.AppendLine("Pul üstü: " + Money(sale.Change)); }
      text.AppendLine("\r\nTam versiya: +994 00 000 00 00");
      return text.ToString();
    }
    /// <summary>
    /// Invariant culture always uses a dot as the decimal separator: 1.5 becomes "1.50 AZN".
    /// </summary>
    public static string Money(decimal value) { return value.ToString("0.00", CultureInfo.InvariantCulture) + " AZN"; }
  }

  internal static class Theme
  {
    public static readonly Color Back = Color.FromArgb(18, 20, 28);
    public static readonly Color Panel = Color.FromArgb(24, 26, 34);
    public static readonly Color Card = Color.FromArgb(39, 41, 48);
    public static readonly Color Border = Color.FromArgb(78, 83, 98);
    public static readonly Color Green = Color.FromArgb(140, 255, 170);
    public static readonly Color Yellow = Color.FromArgb(255, 196, 87);
    public static readonly Color Blue = Color.FromArgb(80, 170, 255);
    public static Label Label(string text, float size, Color color)
    {
      // Height scales with font size and the int cast truncates: 11pt gives 30 pixels.
      return new Label { Text = text, Font = new Font("Segoe UI", size), ForeColor = color, AutoSize = false, TextAlign = ContentAlignment.MiddleLeft, Dock = DockStyle.Top, Height = (int)(size * 2.8) };
    }
    public static Button Button(string text, Action click, Color color)
    {
      Button button = new Button
      {
        Text = text, Height = 48, Width = 142, BackColor = color, ForeColor = Color.FromArgb(35, 40, 50),
        FlatStyle = FlatStyle.Flat, Font = new Font("Segoe UI", 10F, FontStyle.Bold), Cursor = Cursors.Hand,
        Margin = new Padding(5), UseVisualStyleBackColor = false
      };
      button.FlatAppearance.BorderSize = 0;
      // Wraps the Action so callers need no EventHandler signature.
      button.Click += delegate { click(); };
      return button;
    }
    public static DataGridView Grid()
    {
      // Read-only and single full-row selection, with rows that cannot be added, deleted or
      // resized by the user.
      DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, AllowUserToResizeRows=false, RowHeadersVisible = false, MultiSelect = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, BackgroundColor = Panel, BorderStyle = BorderStyle.None, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, EnableHeadersVisualStyles = false, Font = new Font("Segoe UI", 11), GridColor = Border };
      grid.ColumnHeadersDefaultCellStyle = new DataGridViewCellStyle { BackColor = Color.FromArgb(46, 50, 60), ForeColor = Color.White, Font = new Font("Segoe UI", 10, FontStyle.Bold), Padding = new Padding(5) };
      grid.ColumnHeadersHeight = 44;
      grid.DefaultCellStyle = new DataGridViewCellStyle { Font = grid.Font, BackColor = Card, ForeColor = Color.White, SelectionBackColor = Color.FromArgb(45, 86, 130), SelectionForeColor = Color.White, Padding=new Padding(5) };
      grid.RowTemplate.Height = 44;
      return grid;
    }
    /// <summary>
    /// Shows only the exception's message, not its inner exception.
    /// </summary>
    public static void Error(IWin32Window owner, Exception ex) { MessageBox.Show(owner, ex.Message, "RALLATOR Demo", MessageBoxButtons.OK, MessageBoxIcon.Asterisk); }
    /// <summary>
    /// A fixed-size dialog centered on its owner, with minimize and maximize disabled.
    /// </summary>
    public static Form Dialog(string title, Size size)
    {
      return new Form { Text = title, Size = size, StartPosition = FormStartPosition.CenterParent, BackColor = Panel, ForeColor = Color.White, Font = new Font("Segoe UI", 11), FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, Padding = new Padding(20) };
    }
  }
}
