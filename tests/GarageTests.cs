/*
 * Tests the garage screen UI_ChangeCar. OpenGarage sets the owned cars, saved under BuyCarIds, and
 * the coins, opens the garage from the menu and steps right; CloseGarage closes it and puts back
 * car 4 as the only car owned, with no coins. Browsing starts on the car in use (id 4, row 3 of
 * CarDataList) and then moves through ids 1, 2 and 3. The action button reads "using", "use" or
 * "Buy", or turns into a video button, and cars must be bought in browse order.
 */
using Data;
using Xunit;

public partial class GameTests
{
    /// <summary>Sets the owned cars and coins, opens the garage from the menu and moves right.</summary>
    static void OpenGarage(string owned, int money, int right)
    {
        Game.Boot();
        // Owned ids are kept as a comma-ended list, for example "4,1," for cars 4 and 1.
        LocalDataSave.SaveData(LocalDataSave.BuyCarIds, owned);
        DataServer.Money = money;
        Game.Run("tap u_changeBtn", "wait 0.2");
        for (int i = 0; i < right; i++) Game.Run("tap u_rightBtn");
    }

    /// <summary>Closes the garage, lets the notices fade and puts coins and owned cars back.</summary>
    static void CloseGarage()
    {
        Game.Run("tap UI_ChangeCar/u_closeBtn", "wait 1.5");
        Assert.DoesNotContain("[UI_ChangeCar", Game.Run("show"));
        // Car 4 is in use after every test; C2 switches back to it before closing.
        Assert.Equal(4, DataServer.MyCarData.id);
        LocalDataSave.SaveData(LocalDataSave.BuyCarIds, "4,");
        DataServer.Money = 0;
    }

    [Fact]
    public void C1_GarageOpensOnCarInUseAndArrowsBrowse()
    {
        OpenGarage("4,", 1234, 0);
        var garage = Game.Labels("UI_ChangeCar");
        Assert.Equal("using", garage["u_btnInfo"]);
        Assert.Equal("Performance ：" + DataServer.configData.CarDataList[3].score, garage["u_scoreLabel"]);
        Assert.Equal("1234", garage["u_moneyLabel"]);
        // On the car already in use there is no left arrow and the change button is disabled.
        Assert.Contains("buttons: u_closeBtn, u_rightBtn, u_changeBtn (disabled)\n", Game.Run("show"));
        Game.Run("tap u_rightBtn");
        garage = Game.Labels("UI_ChangeCar");
        Assert.Equal("Performance ：" + DataServer.configData.CarDataList[0].score, garage["u_scoreLabel"]);
        Assert.Equal("Buy", garage["u_btnInfo"]);
        Assert.Contains("buttons: u_closeBtn, u_leftBtn, u_rightBtn, u_changeBtn\n", Game.Run("show"));
        // The loop taps Count − 2 more times, Count − 1 in all, which reaches the last car, where
        // the right arrow is gone.
        for (int i = 2; i < DataServer.configData.CarStoreList.Count; i++) Game.Run("tap u_rightBtn");
        Assert.Contains("buttons: u_closeBtn, u_leftBtn, u_changeBtn\n", Game.Run("show"));
        Game.Run("tap u_leftBtn");
        // One step back from the last car, the video button u_mvBtn takes the place of
        // u_changeBtn.
        Assert.Contains("buttons: u_closeBtn, u_leftBtn, u_rightBtn, u_mvBtn\n", Game.Run("show"));
        CloseGarage();
    }

    [Fact]
    public void C2_UsingAnOwnedCarSwapsModelSavesAndCloses()
    {
        OpenGarage("4,1,", 0, 1);
        Assert.Equal("use", Game.Labels("UI_ChangeCar")["u_btnInfo"]);
        // The qualified name picks the garage's change button, not the menu's button of the same
        // name that opens the garage.
        Game.Run("tap UI_ChangeCar/u_changeBtn", "wait 0.5");
        Assert.DoesNotContain("[UI_ChangeCar", Game.Run("show"));
        Assert.Equal(1, DataServer.MyCarData.id);
        // Using car 1 swaps the player's model, now named car_1, and saves id 1 under PlayerCarId.
        Assert.Equal("car_1", GameManager.Instance.myCar.name);
        Assert.Equal(1, LocalDataSave.GetIntData(LocalDataSave.PlayerCarId));
        Game.Run("tap u_changeBtn", "wait 0.2");
        Assert.Equal("using", Game.Labels("UI_ChangeCar")["u_btnInfo"]);
        // The reopened garage starts on car 1, which is now in use, so one step left reaches car
        // 4.
        Game.Run("tap u_leftBtn", "tap UI_ChangeCar/u_changeBtn", "wait 0.5");
        Assert.Equal("car_4", GameManager.Instance.myCar.name);
        Assert.Equal(4, LocalDataSave.GetIntData(LocalDataSave.PlayerCarId));
        CloseGarage();
    }

    [Fact]
    public void C3_BuyingWithCoinsAsksPaysAndUnlocksTheNext()
    {
        OpenGarage("4,", 1000, 1);
        // Car 1 costs 500, which the 1000 coins cover.
        Assert.Equal("500", Game.Labels("UI_ChangeCar")["u_expendMoney"]);
        Game.Run("tap UI_ChangeCar/u_changeBtn");
        Assert.Equal("Do you want to cost 500 coin to buy a car?", Game.Labels("UI_BuyCar_Confirm")["u_info"]);
        Game.Run("tap u_noBtn", "wait 0.2");
        Assert.DoesNotContain("[UI_BuyCar_Confirm", Game.Run("show"));
        Assert.Equal(1000, DataServer.Money);
        // Confirming takes 1000 − 500, leaving 500, and appends id 1, giving "4,1,".
        Game.Run("tap UI_ChangeCar/u_changeBtn", "tap u_yesBtn", "wait 0.2");
        Assert.Equal(500, DataServer.Money);
        Assert.Equal("Buy success！", Game.Labels("UI_Clew")["label"]);
        Assert.Equal("use", Game.Labels("UI_ChangeCar")["u_btnInfo"]);
        Assert.Equal("4,1,", LocalDataSave.GetStringData(LocalDataSave.BuyCarIds));
        // Car 2 costs 800 and only 500 coins are left, so a notice appears, no confirm dialog
        // opens and no coins are taken; the 1.5 s wait lets the earlier notice fade first.
        Game.Run("tap u_rightBtn", "wait 1.5", "tap UI_ChangeCar/u_changeBtn");
        Assert.Equal("800", Game.Labels("UI_ChangeCar")["u_expendMoney"]);
        Assert.Equal("coin not enough！", Game.Labels("UI_Clew")["label"]);
        Assert.DoesNotContain("[UI_BuyCar_Confirm", Game.Run("show"));
        Assert.Equal(500, DataServer.Money);
        CloseGarage();
    }

    [Fact]
    public void C4_CarAfterTheFirstNotOwnedNeedsThePreviousUnlocked()
    {
        OpenGarage("4,", 1000, 2);
        // Car 2 is shown while car 1 is not owned, so the purchase is refused even though there
        // are enough coins.
        Game.Run("tap UI_ChangeCar/u_changeBtn");
        Assert.Equal("Need to unlock the previous car", Game.Labels("UI_Clew")["label"]);
        Assert.DoesNotContain("[UI_BuyCar_Confirm", Game.Run("show"));
        Assert.Equal(1000, DataServer.Money);
        CloseGarage();
    }

    [Fact]
    public void C5_VideoCarUnlocksWhenTheVideoFinishes()
    {
        // With cars 1 and 2 owned, three steps reach car 3, which is sold by video; the
        // Advertisement stub finishes the video at once, so the car is bought and id 3 is
        // appended.
        OpenGarage("4,1,2,", 0, 3);
        Assert.Contains("buttons: u_closeBtn, u_leftBtn, u_rightBtn, u_mvBtn\n", Game.Run("show"));
        Game.Run("tap u_mvBtn", "wait 0.2");
        Assert.Equal("Buy success！", Game.Labels("UI_Clew")["label"]);
        Assert.Equal("use", Game.Labels("UI_ChangeCar")["u_btnInfo"]);
        Assert.Equal("4,1,2,3,", LocalDataSave.GetStringData(LocalDataSave.BuyCarIds));
        CloseGarage();
    }
}
