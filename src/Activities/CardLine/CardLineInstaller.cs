using TalreLin.School.Activities.CardLine.Card.Model;
using Zenject;

namespace TalreLin.School.Activities.CardLine {
/// <summary>
/// The card-line scene's bindings.
/// </summary>
public class CardLineInstaller : MonoInstaller {
    public override void InstallBindings() {
        Container.Bind<CardManager>().AsSingle();
    }
}
}
