/*
 * Fills one leaderboard row from a rank and an optional RankData. Ranks 1–3 get icons, and the
 * player's own row gets a highlight colour.
 */
using UnityEngine;

public class UI_RankItem : UI_Base
{
    private static Color _color = new Color(253 / 255f, 251 / 255f, 83 / 255f);
    public UILabel u_rankLable;
    public UILabel u_nameLable;
    public UILabel u_scoreLable;
    public UISprite u_rankIcon;
    public UISprite u_bg;

    /// <summary>
    /// 更新Item
    /// </summary>
    /// <param name="value"></param>
    public void UpdateItem(RankData value, int rank, bool isMyself = false)
    {
        // Init runs lazily when the labels are not bound yet, so UpdateItem can be called before
        // the item was initialized.
        if (u_rankLable == null)
            Init();
        // Only even ranks show the background, which gives alternating row stripes.
        if(u_bg!=null)
        u_bg.gameObject.SetActive(rank % 2 == 0);
        if (rank < 4)
        {
            u_rankIcon.gameObject.SetActive(true);
            u_rankIcon.spriteName = "RankIcon_" + rank;
            u_rankLable.text = string.Empty;

        }
        else
        {
            u_rankIcon.gameObject.SetActive(false);
            u_rankLable.text = rank.ToString();
        }
        // A null entry blanks the name and score but keeps the rank, and returns before the row is
        // activated.
        if (value == null)
        {
            u_nameLable.text = string.Empty;
            u_scoreLable.text = string.Empty;
            return;
        }
        if (isMyself)
        {
            u_nameLable.text = value.uname + "[自己]";
            u_nameLable.color = _color;
            u_rankLable.color = _color;
            u_scoreLable.color = _color;
        }
        else
        {
            u_nameLable.text = value.uname;
            u_nameLable.color = Color.white;
            u_rankLable.color = Color.white;
            u_scoreLable.color = Color.white;
        }

        u_scoreLable.text = value.score.ToString();
        gameObject.SetActive(true);

        // Ranks above 10 replace the number with 未上榜. The label moves 30 units right from its
        // current position on each such call.
        if(rank>10)
        {
            Vector3 vec = u_rankLable.transform.localPosition;
            vec.x += 30;
            u_rankLable.transform.localPosition = vec;
            u_rankLable.fontSize = 36;
            u_rankLable.text = "未上榜";
        }
    }
}
