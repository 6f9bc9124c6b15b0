 /*
  * Runs checkout at a shop cash register over the network: scanning articles, taking a card or
  * cash payment, typing into the card reader, setting change, and freeing an interaction target.
  * Each RPC goes from the player with input authority to the state authority. Each RPC checks and
  * clears the InvokeRpc flag, checks the register state where that matters, then calls a public
  * static method. The static methods hold the effects, and their isPlayer flag picks the full or
  * half XP amount. A card checkout moves the register from NeedToPutCardIntoCardReader to
  * InsertTotalIntoCardReader and then to None. A cash checkout moves it from GiveChange to None.
  * Both endings share EarnMoneyAndEndRegisterProcess.
  */
 using System.Collections.Generic;
 using System.Linq;
 using _scripts._by_scene._store._article;
 using _scripts._by_scene._store._cash_register;
 using _scripts._by_scene._store._customer;
 using _scripts._by_scene._store._money;
 using _scripts._by_scene._store._shop_level;
 using _scripts._by_scene._store._statistics;
 using Fusion;
 using UnityEngine;
 using Zenject;
 
 namespace _modules._simple_fusion._scripts._player {
     public class PlayerRegisterRPC : NetworkBehaviour{
         /// <summary>
         /// Zenject injects this manager; only the instance RPC for card reader buttons uses it,
         /// because the static methods cannot reach an instance field and look the manager up with
         /// FindObjectOfType.
         /// </summary>
         [Inject] private PlayerManager _playerManager;
         
         [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, HostMode = RpcHostMode.SourceIsHostPlayer, InvokeLocal = true)]
         public void RPC_Exit(MultiplayerInteractionTarget multiplayerInteractionTarget, RpcInfo rpcInfo = default)
         {
             // The body runs only while InvokeRpc is set, and clearing it at once keeps one
             // dispatch from running the body twice; every RPC below follows this pattern.
             if (InvokeRpc)
             {
                 InvokeRpc = false;
                 // Exit is refused only when the target is held by a real player other than the
                 // caller; a target with no real player, or one held by the caller, is ended.
                 if (multiplayerInteractionTarget.PlayerRef.IsRealPlayer && rpcInfo.Source != multiplayerInteractionTarget.PlayerRef)
                 {
                     Debug.Log($"[SERVER] Can not exit. The target is used by [{multiplayerInteractionTarget.PlayerRef}].");
                     return;
                 }
 
                 multiplayerInteractionTarget.EndForPlayer();
             }
         }
         
         
         [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, HostMode = RpcHostMode.SourceIsHostPlayer, InvokeLocal = true)]
         public void RPC_Scan(
             ArticleInStore articleInStore,
             CashRegisterInStore cashRegisterInStore
         )
         {
             if (InvokeRpc)
             {
                 InvokeRpc = false;
                 // The scan statistic is tracked only on the RPC path, so callers of the static
                 // Scan do not count scans.
                 Statistics.Instance.TrackArticleScan();
                 Scan(articleInStore, cashRegisterInStore, true);
             }
         }
 
         public static void Scan(
             ArticleInStore articleInStore,
             CashRegisterInStore cashRegisterInStore,
             bool isPlayer = false
         )
         {
             // A player scan earns 10 XP and any other caller earns 5.
             ShopLevel.Instance.EarnXp(isPlayer ? 10 : 5);
             
             
             articleInStore.AssignBag(cashRegisterInStore.bagInStore);
             cashRegisterInStore.ScannedArticles.Add(articleInStore);
             // FirstOrDefault gives null when no customer waits at the register, so the article is
             // still bagged and listed but no total is recalculated.
             CustomerInStore customerInStore = cashRegisterInStore.Customers.FirstOrDefault();
             if (customerInStore)
             {
                 customerInStore.CalculateTotalForScannedArticlesInShoppingBag();
             }
         }
 
 [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, HostMode = RpcHostMode.SourceIsHostPlayer, InvokeLocal = true)]
 public void RPC_TakePaymentCardOrMoney(
     PaymentType paymentType,
     CashRegisterInStore cashRegisterInStore
 )
 {
     if (InvokeRpc)
     {
         InvokeRpc = false;
         // This player's transform position is where the handover sound plays for everyone.
         TakePaymentCardOrMoney(paymentType, cashRegisterInStore, transform.position, true);
     }
 }
 
 public static void TakePaymentCardOrMoney(
     PaymentType paymentType,
     CashRegisterInStore cashRegisterInStore,
     Vector3 positionForSound,
     bool isPlayer = false
 )
 {
     // No register state is checked before this call, so the payment step can be entered from any
     // state.
     ShopLevel.Instance.EarnXp(isPlayer ? 10 : 5);
     
     
     List<Player> players = FindObjectOfType<PlayerManager>().GetAllPlayers();
     // Card sends the register to the card reader step; every other PaymentType is handled as cash
     // and goes straight to giving change.
     if (paymentType == PaymentType.Card)
     {
         foreach (Player player in players)
         {
             player.GetComponent<PlayerSoundRPC>()
                 .RPC_Play3DSound("/SFX/Shop/Cash Register/Card Handover", positionForSound);
         }
         
         cashRegisterInStore.RegisterState = RegisterState.NeedToPutCardIntoCardReader;
     }
     else
     {
         foreach (Player player in players)
         {
             player.GetComponent<PlayerSoundRPC>()
                 .RPC_Play3DSound("/SFX/Shop/Cash Register/Bill Handover", positionForSound);
         }
         
         cashRegisterInStore.RegisterState = RegisterState.GiveChange;
     }
 }
 
 [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, HostMode = RpcHostMode.SourceIsHostPlayer, InvokeLocal = true)]
 public void RPC_PutCardIntoCardReader(
     CashRegisterInStore cashRegisterInStore
 )
 {
     if (InvokeRpc)
     {
         InvokeRpc = false;
         // The card can only go in after a card payment was taken; in any other state the call is
         // logged and ignored.
         if (cashRegisterInStore.RegisterState != RegisterState.NeedToPutCardIntoCardReader)
         {
             Debug.Log($"[SERVER] Can not put card into card reader in state [{cashRegisterInStore.RegisterState}].");
             return;
         }
         PutCardIntoCardReader(cashRegisterInStore, true);
     }
 }
 
 public static void PutCardIntoCardReader(
     CashRegisterInStore cashRegisterInStore,
     bool isPlayer = false
 )
 {
     ShopLevel.Instance.EarnXp(isPlayer ? 10 : 5);
     
     
     // This is the only step between inserting the card and the submit check, which needs
     // InsertTotalIntoCardReader.
     cashRegisterInStore.RegisterState = RegisterState.InsertTotalIntoCardReader;
 }
 
 [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, HostMode = RpcHostMode.SourceIsHostPlayer, InvokeLocal = true)]
 public void RPC_PressButtonOnCardReader(
     CardReader cardReader,
     CardReaderButton cardReaderButton
 )
 {
     if (InvokeRpc)
     {
         InvokeRpc = false;

         // The tap sound plays for every player, including for None and for a Back press on an
         // empty value.
         foreach (Player player in _playerManager.GetAllPlayers())
         {
             player.GetComponent<PlayerSoundRPC>()
                 .RPC_Play3DSound("/SFX/Shop/Cash Register/Card Reader Tap", transform.position);
         }
         
         // Digits and the dot go through TryToAdd, so the entry is limited to 6 characters; for
         // example "12.5" then Zero gives "12.50", and once the value reaches 6 characters further
         // digits are dropped. Back still works at that point.
         switch (cardReaderButton)
             {
                 case CardReaderButton.None:                     break;
                 case CardReaderButton.Zero:
                     TryToAdd(cardReader, "0");
                     break;
                 case CardReaderButton.One:
                     TryToAdd(cardReader, "1");
                     break;
                 case CardReaderButton.Two:
                     TryToAdd(cardReader, "2");
                     break;
                 case CardReaderButton.Three:
                     TryToAdd(cardReader, "3");
                     break;
                 case CardReaderButton.Four:
                     TryToAdd(cardReader, "4");
                     break;
                 case CardReaderButton.Five:
                     TryToAdd(cardReader, "5");
                     break;
                 case CardReaderButton.Six:
                     TryToAdd(cardReader, "6");
                     break;
                 case CardReaderButton.Seven:
                     TryToAdd(cardReader, "7");
                     break;
                 case CardReaderButton.Eight:
                     TryToAdd(cardReader, "8");
                     break;
                 case CardReaderButton.Nine:
                     TryToAdd(cardReader, "9");
                     break;
                 case CardReaderButton.Back:
                     // Back on an empty value does nothing, so Substring never gets a negative
                     // length.
                     if (cardReader.Value.Length <= 0) break;
                     cardReader.Value = cardReader.Value.Substring(0, cardReader.Value.Length- 1);
                     break;
                 case CardReaderButton.Dot:
                     TryToAdd(cardReader, ".");
                     break;
                 default:
                     // A button value outside the listed cases throws instead of being ignored.
                     throw new System.ArgumentOutOfRangeException(nameof(cardReaderButton), cardReaderButton, null);
             }
     }
 }
 
 private void TryToAdd(CardReader cardReader, string s)
 {
     // Input stops at 6 characters, counting the dot.
     if (cardReader.Value.Length >= 6) return;
     cardReader.Value = cardReader.Value.ToString() + s;
 }
 
 
 [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, HostMode = RpcHostMode.SourceIsHostPlayer, InvokeLocal = true)]
 public void RPC_ResetCardReader(
     CardReader cardReader
 )
 {
     if (InvokeRpc)
     {
         InvokeRpc = false;
         // Clears the typed value without touching the register state.
         cardReader.Value = "";
     }
 }

 
 [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, HostMode = RpcHostMode.SourceIsHostPlayer, InvokeLocal = true)]
 public void RPC_PressSubmitButtonOnCardReader(
     CashRegisterInStore cashRegisterInStore,
     CardReader cardReader
 )
 {
     if (InvokeRpc)
     {
         InvokeRpc = false;
         
         // Submitting needs the card to be in the reader; pressing submit earlier is logged and
         // ignored.
         if (cashRegisterInStore.RegisterState != RegisterState.InsertTotalIntoCardReader)
         {
             Debug.Log($"[SERVER] Can not submit card payment in state [{cashRegisterInStore.RegisterState}].");
             return;
         }
         
         Statistics.Instance.TrackCardPayment();
         
         PressSubmitButtonOnCardReader(cashRegisterInStore, cardReader, transform.position, true);
     }
 }

 
 public static void PressSubmitButtonOnCardReader(
     CashRegisterInStore cashRegisterInStore,
     CardReader cardReader,
     Vector3 soundPosition,
     bool isPlayer = false
 )
 {
     // Finishing a payment earns 40 XP for a player and 20 for any other caller, four times the XP
     // of a single step.
     ShopLevel.Instance.EarnXp(isPlayer ? 40 : 20);
     EarnMoneyAndEndRegisterProcess(cashRegisterInStore, soundPosition);
     // The reader is cleared only after the sale ends, so the next card payment starts from an
     // empty entry.
     cardReader.Value = "";
 }

 
 
 private static void EarnMoneyAndEndRegisterProcess(CashRegisterInStore cashRegisterInStore, Vector3 soundPosition)
 {
     List<Player> players = FindObjectOfType<PlayerManager>().GetAllPlayers();
     foreach (Player player in players)
     {
         player.GetComponent<PlayerSoundRPC>()
             .RPC_Play3DSound("/SFX/Shop/Cash Register/Customer Checkout", soundPosition);
     }
     
     // The total is read before ClearScannedArticles runs below, and the same captured value feeds
     // both EarnMoney and TrackSale.
     int totalForScannedArticlesOfCurrentCustomer = cashRegisterInStore.GetTotalForScannedArticlesOfCurrentCustomer();
     Money.Instance.EarnMoney(totalForScannedArticlesOfCurrentCustomer);
     
     // Sold articles must be tracked before the list is cleared, or this loop would see no
     // articles.
     foreach (ArticleInStore articleInStore in cashRegisterInStore.ScannedArticles)
     {
         Statistics.Instance.TrackSoldArticle(articleInStore);
     }
     
     // Setting the state to None ends the checkout, so the state checks in the submit, card insert
     // and change RPCs reject further calls until a new payment is taken.
     cashRegisterInStore.RegisterState = RegisterState.None;
     cashRegisterInStore.ClearScannedArticles();
     
     Statistics.Instance.TrackSale(totalForScannedArticlesOfCurrentCustomer);
 }
 
 [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, HostMode = RpcHostMode.SourceIsHostPlayer, InvokeLocal = true)]
 public void RPC_ModifyChange(
     ChangeScreen changeScreen,
     int amountInCents
 )
 {
     if (InvokeRpc)
     {
         InvokeRpc = false;
         // A negative amountInCents subtracts. For example, a Change of 150 with an amount of -200
         // gives -50, which the clamp raises to 0.
         int newChangeCount = changeScreen.Change + amountInCents;
         changeScreen.Change = Mathf.Clamp(newChangeCount, 0, int.MaxValue);
     }
 }
 
 
 
 [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, HostMode = RpcHostMode.SourceIsHostPlayer, InvokeLocal = true)]
 public void RPC_SubmitChange(
     CashRegisterInStore cashRegisterInStore,
     ChangeScreen changeScreen
 )
 {
     if (InvokeRpc)
     {
         InvokeRpc = false;
         
         // Change can only be submitted after a cash payment set GiveChange.
         if (cashRegisterInStore.RegisterState != RegisterState.GiveChange)
         {
             Debug.Log($"[SERVER] Can not submit change in state [{cashRegisterInStore.RegisterState}].");
             return;
         }
         
         // The change is tracked here, before SubmitChange sets the screen back to 0, so the
         // statistic gets the amount that was given.
         Statistics.Instance.TrackChangeGiven(changeScreen.Change);
         Statistics.Instance.TrackCashPayment();
         
         SubmitChange(cashRegisterInStore, changeScreen, transform.position, true);
     }
 }
 
 public static void SubmitChange(
     CashRegisterInStore cashRegisterInStore,
     ChangeScreen changeScreen,
     Vector3 soundPosition,
     bool isPlayer = false
 )
 {
     ShopLevel.Instance.EarnXp(isPlayer ? 40 : 20);
     EarnMoneyAndEndRegisterProcess(cashRegisterInStore, soundPosition);
     // The screen is reset after the sale so the next cash payment starts with a Change of 0.
     changeScreen.Change = 0;
 }


     }
 }
