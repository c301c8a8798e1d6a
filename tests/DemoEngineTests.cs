/*
 * Runs xUnit tests against a real DemoEngine and ProtectedStateStore, using a per-test temp folder
 * and a registry key under the current user, with a clock the test sets by hand. Dispose removes
 * both afterwards. Order builds an unsaved draft holding one of each named product, and Refusal
 * returns the message of the InvalidOperationException an action must throw. The worked prices
 * follow from the assertions: DEMO-1 costs 9, DEMO-3 costs 7 and DEMO-12 costs 2.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace QuariLor.Tests
{
  // Each test builds the engine as the program does, on its own folder and registry key, with a clock it can move.
  public sealed class DemoEngineTests : IDisposable
  {
    private sealed class TestClock : IClock { public DateTime UtcNow { get; set; } }
    private static readonly DateTime Start = new DateTime(2026, 3, 1, 12, 0, 0, DateTimeKind.Utc);
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets fresh GUID names and runs
    /// isolated from the others.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "rallator-" + Guid.NewGuid().ToString("N"));
    private readonly string key = @"Software\RALLATOR\Tests\" + Guid.NewGuid().ToString("N");
    private readonly TestClock clock = new TestClock { UtcNow = Start };
    /// <summary>
    /// Passing false keeps DeleteSubKeyTree from throwing when the key was never created.
    /// </summary>
    public void Dispose() { Registry.CurrentUser.DeleteSubKeyTree(key, false); if (Directory.Exists(folder)) Directory.Delete(folder, true); }
    private DemoEngine Open(string directory, string registryKey) { return new DemoEngine(new ProtectedStateStore(directory, registryKey), clock); }
    private DemoEngine Open() { return Open(folder, key); }
    private static Ticket Order(DemoEngine engine, string table, params string[] productIds)
    {
      Ticket ticket = engine.Draft(table);
      // Single throws for an unknown or duplicated product id.
      foreach (Product product in productIds.Select(id => engine.Snapshot.Products.Single(x => x.Id == id))) ticket.Lines.Add(new OrderLine { ProductId = product.Id, Name = product.Name, Price = product.Price, Quantity = 1 });
      return ticket;
    }
    private static string Refusal(Action action) { return Assert.Throws<InvalidOperationException>(action).Message; }

    [Fact]
    public void FirstStartSeedsProductsAndKeepsTheInstallationInFileAndRegistry()
    {
      DemoEngine engine = Open();
      // The first open seeds products DEMO-1 to DEMO-18 and allows 20 sales.
      Assert.Equal(Enumerable.Range(1, 18).Select(i => "DEMO-" + i), engine.Snapshot.Products.Select(x => x.Id));
      Assert.Equal(20, engine.RemainingSales); Assert.Equal("", engine.BlockReason);
      string id = engine.Snapshot.InstallationId;
      Assert.Equal(id, Open().Snapshot.InstallationId);
      // Even with the file deleted, the same installation id comes back from the registry.
      File.Delete(Path.Combine(folder, "trial.dat"));
      Assert.Equal(id, Open().Snapshot.InstallationId);
    }

    [Fact]
    public void TableOrderStaysADraftUntilEmptiedOrCancelled()
    {
      DemoEngine engine = Open();
      Ticket ticket = Order(engine, "Masa 2", "DEMO-1", "DEMO-12"); engine.SaveDraft(ticket);
      Ticket found = engine.Draft("Masa 2");
      // A subtotal of 11 is 9 for DEMO-1 plus 2 for DEMO-12.
      Assert.Equal(ticket.Id, found.Id); Assert.Equal(11m, found.Subtotal); Assert.Empty(engine.Draft("Masa 3").Lines);
      // Saving a draft with no lines removes it.
      found.Lines.Clear(); engine.SaveDraft(found);
      Assert.Empty(engine.Snapshot.Drafts);
      engine.SaveDraft(ticket); engine.CancelDraft("Masa 2");
      Assert.Empty(engine.Snapshot.Drafts); Assert.NotEqual(ticket.Id, engine.Draft("Masa 2").Id);
    }

    [Fact]
    public void CashSaleGivesChangeClosesTheDraftAndPrintsOnTheReceipt()
    {
      DemoEngine engine = Open();
      Ticket ticket = Order(engine, "Masa 2", "DEMO-1", "DEMO-3", "DEMO-12"); engine.SaveDraft(ticket);
      // 9 + 7 + 2 gives a total of 18, so 17.99 is refused and 20 leaves 2 in change.
      Assert.Equal("Verilən məbləğ yekundan azdır.", Refusal(() => engine.CompleteSale(ticket, "Nağd", 17.99m)));
      Ticket sale = engine.CompleteSale(ticket, "Nağd", 20m);
      Assert.Equal(2m, sale.Change); Assert.Empty(engine.Snapshot.Drafts); Assert.Equal(19, engine.RemainingSales);
      Assert.Equal("Bu sifariş artıq tamamlanıb.", Refusal(() => engine.CompleteSale(ticket, "Nağd", 20m)));
      string receipt = DemoEngine.Receipt(sale);
      Assert.Contains("YEKUN: 18.00 AZN", receipt); Assert.Contains("Pul üstü: 2.00 AZN", receipt);
    }

    [Fact]
    public void CardSaleTakesTheTotalAndADiscountCannotPassTheSubtotal()
    {
      DemoEngine engine = Open();
      Ticket ticket = Order(engine, "Masa 3", "DEMO-1"); ticket.Discount = 9.01m;
      // A discount of 9.01 is more than the subtotal of 9.
      Refusal(() => engine.CompleteSale(ticket, "Kart", 0m));
      ticket.Discount = 1.5m;
      Ticket sale = engine.CompleteSale(ticket, "Kart", 0m);
      // For a card sale, the tendered amount becomes the total, 9 - 1.5 = 7.5, and the change is
      // 0.
      Assert.Equal(7.5m, sale.Tendered); Assert.Equal(0m, sale.Change);
    }

    [Fact]
    public void SavedProductIsTrimmedRoundedAndReplacedByItsId()
    {
      DemoEngine engine = Open();
      Product product = new Product { Name = " Limonad ", Group = " İçkilər ", Price = 2.555m };
      engine.SaveProduct(product);
      // SaveProduct gives the passed object an Id, and the lookup relies on it.
      Product stored = engine.Snapshot.Products.Single(x => x.Id == product.Id);
      Assert.Equal("Limonad", stored.Name); Assert.Equal("İçkilər", stored.Group); Assert.Equal(2.56m, stored.Price);
      product.Price = 3m; engine.SaveProduct(product);
      // The count of 19 is the 18 seeded products plus this one. Saving again with the same Id
      // replaces the product rather than adding another.
      Assert.Equal(19, engine.Snapshot.Products.Count); Assert.Equal(3m, engine.Snapshot.Products.Single(x => x.Id == product.Id).Price);
      Refusal(() => engine.SaveProduct(new Product { Name = " ", Group = "İçkilər", Price = 1m }));
      Refusal(() => engine.SaveProduct(new Product { Name = "Su", Group = "İçkilər", Price = 0m }));
    }

    [Fact]
    public void TwentySalesEndTheTrial()
    {
      DemoEngine engine = Open();
      // Each iteration completes a new one-line draft for the same table.
      for (int i = 0; i < 20; i++) engine.CompleteSale(Order(engine, "Masa 1", "DEMO-13"), "Kart", 0m);
      Assert.Equal(0, engine.RemainingSales);
      Assert.StartsWith("20 satış limiti", Refusal(() => engine.CompleteSale(Order(engine, "Masa 1", "DEMO-13"), "Kart", 0m)));
    }

    [Fact]
    public void SevenDaysEndTheTrialAndAClockMovedBackBlocks()
    {
      DemoEngine engine = Open();
      clock.UtcNow = Start.AddDays(1); engine.SaveDraft(Order(engine, "Masa 1", "DEMO-1"));
      // The save recorded one day after the start. Going back 1 minute from there is tolerated,
      // but going back 3 minutes blocks.
      clock.UtcNow = Start.AddDays(1).AddMinutes(-1); Assert.Equal("", engine.BlockReason);
      clock.UtcNow = Start.AddDays(1).AddMinutes(-3); Assert.StartsWith("Kompüterin tarixi geri çəkilib", engine.BlockReason);
      // A newly opened engine reports the same block, so the block is persisted.
      Assert.StartsWith("Kompüterin tarixi geri çəkilib", Open().BlockReason);
      clock.UtcNow = Start.AddDays(7);
      // Seven days after the first open, even saving a draft is refused.
      Assert.StartsWith("7 günlük demo müddəti bitib", Refusal(() => engine.SaveDraft(Order(engine, "Masa 1", "DEMO-1"))));
    }

    [Fact]
    public void StoreRefusesADamagedFileAndCopiesOfTwoInstallations()
    {
      // This sets up two separate installations, the second in a subfolder and a subkey.
      Open(); Open(Path.Combine(folder, "other"), key + @"\other");
      string file = Path.Combine(folder, "trial.dat");
      File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
      Assert.StartsWith("Demo lisenziya faylı zədələnib", Refusal(() => Open()));
      File.Copy(Path.Combine(folder, "other", "trial.dat"), file, true);
      // A valid file copied from the other installation does not match this key's records.
      Assert.Equal("Demo lisenziya qeydləri uyğun gəlmir.", Refusal(() => Open()));
    }
  }
}
