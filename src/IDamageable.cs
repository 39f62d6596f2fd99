/// <summary>
/// Receives damage; Explosion calls it with its attack and slice false.
/// </summary>
public interface IDamageable
{
    void TakeDamage(int damage, bool slice);
}
