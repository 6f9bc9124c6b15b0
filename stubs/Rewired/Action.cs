// Stand-in for Rewired's generated RewiredConsts (outside library): the input configuration's action
// ids, one constant per action that the game names. Where the game also reads an action by its bare
// number (and names that number in a local constant or comment), the name carries that number.
// Produktivkeller.SimpleInput.Action is this same class.
namespace RewiredConsts
{
    public class Action
    {
        // Ids that the game also reads by number.
        public const int UiLeft = 62;
        public const int UiUp = 63;
        public const int SelectPrevious = 63;
        public const int UiDown = 64;
        public const int SelectNext = 64;
        public const int UiRight = 65;
        public const int UiCancel = 74;
        public const int Accept = 82;
        public const int UiSubmit = 104;
        public const int MoveX = 112;
        public const int MoveY = 113;
        public const int LookX = 114;
        public const int LookY = 115;
        public const int Jump = 116;
        public const int SpawnCustomerTest = 122;
        public const int Crouch = 125;
        public const int Interact = 164;
        public const int Back = 167;
        public const int AmountIncrease = 171;
        public const int AmountDecrease = 172;

        // Ids that the game reads only by name.
        public const int A_ChangeAdd = 200;
        public const int A_ChangeSubmit = 201;
        public const int A_ChangeSubmitFallback = 202;
        public const int A_ChangeSubtract = 203;
        public const int A_FirstPerson_CameraHorizontal = 204;
        public const int A_FirstPerson_CameraVertical = 205;
        public const int A_InteractAuxiliary = 206;
        public const int A_InteractPrimary = 207;
        public const int A_InteractSecondary = 208;
        public const int A_Joystick_CameraX_Minus = 209;
        public const int A_Joystick_CameraY_Plus = 210;
        public const int A_StopActivity = 211;
        public const int Cancel = 212;
        public const int CarryBox_Deliver = 213;
        public const int CarryBox_ThrowBox = 214;
        public const int CashRegisterButton0 = 215;
        public const int CashRegisterButton1 = 216;
        public const int CashRegisterButton2 = 217;
        public const int CashRegisterButton3 = 218;
        public const int CashRegisterButton4 = 219;
        public const int CashRegisterButton5 = 220;
        public const int CashRegisterButton6 = 221;
        public const int CashRegisterButton7 = 222;
        public const int CashRegisterButton8 = 223;
        public const int CashRegisterButton9 = 224;
        public const int CashRegisterButtonBack = 225;
        public const int CashRegisterButtonDot = 226;
        public const int CashRegisterSubmit = 227;
        public const int ClickAndCollectBox_PlaceOnShelf = 228;
        public const int ClickAndCollectBox_TakeFromShelf = 229;
        public const int ConnectScreenDisasterBandDown = 230;
        public const int ConnectScreenDisasterBandInvoke = 231;
        public const int ConnectScreenDisasterBandLeft = 232;
        public const int ConnectScreenDisasterBandRight = 233;
        public const int ConnectScreenDisasterBandUp = 234;
        public const int ConnectScreenLobbyRefresh = 235;
        public const int Consignment_Customers = 236;
        public const int Create = 237;
        public const int DisposeArticleBox = 238;
        public const int EndDay = 239;
        public const int EndOfDayContinue = 240;
        public const int FurnitureSeize = 241;
        public const int GoToNext = 242;
        public const int GoToPrevious = 243;
        public const int InteractWithComputerPrimary = 244;
        public const int List = 245;
        public const int LookAtComputer = 246;
        public const int Menu = 302;
        public const int MenuCanvasBack = 247;
        public const int MenuDown = 248;
        public const int MenuLeft = 249;
        public const int MenuRight = 250;
        public const int MenuSelect = 251;
        public const int MenuUp = 252;
        public const int Menu_Element___Minus = 253;
        public const int Menu_Element___Plus = 254;
        public const int NavigateDown = 255;
        public const int NavigateLeft = 256;
        public const int NavigateRight = 257;
        public const int NavigateUp = 258;
        public const int PagesNext = 259;
        public const int PagesPrevious = 260;
        public const int PayInvoice = 261;
        public const int PlayerList = 262;
        public const int PointLeft = 263;
        public const int PointRight = 264;
        public const int Rotate = 265;
        public const int RotateClockwise = 266;
        public const int RotateCounterClockwise = 267;
        public const int Rotate_Building = 268;
        public const int Rotate_Building_Clockwise = 269;
        public const int Rotate_Building_Counter_Clockwise = 270;
        public const int SetRoomAction = 271;
        public const int ShopShelfSelection___LB = 272;
        public const int ShopShelfSelection___RB = 273;
        public const int Special = 274;
        public const int StandUp = 275;
        public const int Start_Building_Mode_Cancel = 276;
        public const int Start_Building_Mode_Confirm = 277;
        public const int Submit = 278;
        public const int Tab = 279;
        public const int Throw = 280;
        public const int Throw_Away = 281;
        public const int ToggleVoiceChat = 282;
        public const int Toggle_Cash_Register = 283;
        public const int UiConfirm = 284;
        public const int UiContinue = 285;
        public const int UiInteract = 286;
        public const int UiNext = 287;
        public const int UiNextTab = 288;
        public const int UiPrevious = 289;
        public const int UiPreviousTab = 290;
        public const int Unlock = 291;
        public const int UnlockLicense = 292;
        public const int Use = 293;
        public const int UseActionOnLicense = 294;
        public const int WasMuteSwitchPressedThisFrame = 295;
        public const int WorkExit = 296;
        public const int WorkExitForShortcutPC = 297;

        // Ids that the game reads by category and name (e.g. Player.Next).
        public static class Player
        {
            public const int Next = 298;
            public const int Previous = 299;
        }

        public static class Card
        {
            public const int QuestionMark = 300;
        }

        public static class Store
        {
            public const int OpenDemoEndDialog = 301;
        }
    }
}
