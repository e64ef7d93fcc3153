// Stands in for the iOS StoreKit plugin's product: the game only holds it; there is no App Store here, so none is ever bought.
public class StoreKitProduct
{
}
