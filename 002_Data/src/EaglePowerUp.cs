/// <summary>
/// Moving power-up whose activation also plays a swoop-in on its flying animation.
/// </summary>
public class EaglePowerUp : MovingPowerUp
{
    protected override void Activate()
    {
        base.Activate();
        ((FlyingAnimalAnimation)animalAnimation).SwoopIn();
    }
}
