namespace MainApp
{
    /// <summary> Attach layer ids of the Drag2D items (106: a drink, as DrinkInteractUtils checks). </summary>
    public enum LayerEnum
    {
        LayerMask106_Drink = 106,
    }
}
