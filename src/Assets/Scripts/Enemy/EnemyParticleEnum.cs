// The particles an enemy keeps in its own pool (Enemy.ParticlePool), by name.
public enum EnemyParticleEnum
{
	Tremor
}
