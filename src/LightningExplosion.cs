/// <summary>
/// A lightning strike: it behaves as the fireball's blast does.
/// </summary>
public class LightningExplosion : FireballExplosion {
}
