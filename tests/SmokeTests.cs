using UnityEngine;
using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void WarningPopupShowsText()
    {
        Kit.Make<UIRoot>();
        var popup = Kit.Prefab<PopupModal>("PopupModals/ShowWarningPopup");
        Modals.ShowWarning(null, LangKeys.PleaseChooseNick);
        EngineHost.RunFrames(2);
        Assert.Empty(EngineHost.Exceptions);
        var shown = Modals.Instance.currentPopupModal;
        Assert.NotNull(shown);
        Assert.Equal("PleaseChooseNick", shown.GetBodyText());
        Assert.True(Modals.Instance.isPopupOpen);
        LocalGameData.CurrencyData.Refresh();
        EngineHost.RunFrames(2);
        Assert.Empty(EngineHost.Exceptions);
    }
}
