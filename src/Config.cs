public class Config
{
    public enum ChipInType : byte
    {
        kChipInTypeNull,
        kChipInTypeCheck,
        kChipInTypeCall,
        kChipInTypeRaise,
        kChipInTypeFold,
        kChipInTypeAllin
    }

    public enum AutoChipInType
    {
        kAutoChipInTypeNull,
        kAutoChipInTypeCheck,
        kAutoChipInTypeFold,
        kAutoChipInTypeCall,
        kAutoChipInTypeCallAny,
        kAutoChipInTypeCheckOrFold
    }

    /// <summary>
    /// Decoded from a byte: the types the player must act on lie below 5, the waiting ones at 5
    /// and above.
    /// </summary>
    public enum BoardActionType : byte
    {
        kBoardActionTypeNull,
        kBoardActionTypeCheck,
        kBoardActionTypeCall,
        kBoardActionTypeFold,
        kBoardActionTypeAllin,
        kBoardActionTypeWaitCall,
        kBoardActionTypeWait
    }

    public enum LoginType
    {
        kLoginTypeTourist,
        kLoginTypeFb
    }

    public enum FortumoPaymentUiType
    {
        ShowPaymentType,
        HidePaymentType
    }
}

public enum PayMethod
{
    paypal,
    fortumo
}
