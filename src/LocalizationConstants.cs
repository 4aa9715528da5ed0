/*
 * Looks up interface and tutorial text by label and language. Each TextLabel value indexes
 * s_textList directly, so the enum and the array must keep the same order and length. Inserting a
 * label without a matching entry shifts every later text. Each entry holds one string per
 * LocalizationData.Lang, with Japanese first and English second.
 */
using UnityEngine;

public static class LocalizationConstants
{
    /// <summary>
    /// There are 32 labels, TextNum included, matching the 32 entries in s_textList.
    /// </summary>
    public enum TextLabel
    {
        PlayerColor,
        EnemyNum,
        EnemyLevel,

        /// <summary>
        /// Tutorial page one: a heading and six lines on the deck, the hand, the rows, the
        /// five-card limit, penalty icons and the winner.
        /// </summary>
        HowToPlay,
        Inst1_1,
        Inst1_2,
        Inst1_3,
        Inst1_4,
        Inst1_5,
        Inst1_6,

        /// <summary>
        /// Page two: the ordering rules and a worked example in which 104 would be a sixth card and
        /// takes a row worth 11 points.
        /// </summary>
        HowToOrder,
        Inst2_1,
        Inst2_2,
        Inst2_3,
        Inst2_4,
        Inst2_5,
        Inst2_6,
        Inst2_7,

        /// <summary>
        /// These continue the tutorial with a card lower than every row end, where that player
        /// picks a row to take; no heading label precedes them.
        /// </summary>
        Inst3_1,
        Inst3_2,
        Inst3_3,
        Inst3_4,

        Turn,
        Settings,
        PlaySpeed,
        BackHome,
        GameEnd,
        Result,

        /// <summary>
        /// Three title fragments, the same in both languages, that join into one word.
        /// </summary>
        Title1,
        Title2,
        Title3,

        /// <summary>
        /// TextNum indexes the final entry, which holds placeholder text, so a lookup with it still
        /// returns a string.
        /// </summary>
        TextNum
    }

    /// <summary>
    /// Built once with the class. Each LocalizationData copies the first LangNum strings, so every
    /// row needs at least two.
    /// </summary>
    private static readonly LocalizationData[] s_textList = new[]
    {
        new LocalizationData(new [] {"プレイヤーの色", "Player color"}),
        new LocalizationData(new [] {"敵の数", "Enemies"}),
        new LocalizationData(new [] {"敵の強さ", "Difficulty"}),

        new LocalizationData(new [] {"遊び方", "How to play"}),
        new LocalizationData(new [] {
            "このゲームは、\n1から104までの104枚のカードを使った戦略ゲームです。",
            "Nimmt is a strategic card game with 104 cards."}),
        new LocalizationData(new [] {
            "参加プレイヤーは10枚の手札から、\n1枚ずつ場に出していきます。",
            "Player select a card from your hands and lead it."}),
        new LocalizationData(new [] {
            "場には4つのカード列があり、\n出された手札はルールに従い対応する列に順番に並べられます。",
            "There are 4 rows on layout, your card added to the row by the rule."}),
        new LocalizationData(new [] {
            "1つの列は5枚までしか並べられません。\nもしも6枚目にカードを並べてしまうと、\nそのプレイヤーは6枚目を除いたカード5枚を引取らなければなりません。",
            "A row should be less than 6 cards. If your card is 6th card on the row, you have to take back 5 cards except for you card."}),
        new LocalizationData(new [] {
            "カード上の牛マークの数はマイナス点を表し、\nカード引取り時にマイナス点を受け取ってしまいます。",
            "As the number of cow icon means minus points, you will get minus points by taking back the cards."}),
        new LocalizationData(new [] {
            "10枚の手札を出し終えた後にマイナス点を数え、\n最も少なかったプレイヤーが優勝となります。",
            "After led 10 cards and check minus points, the player who have the least minus points is the winner."}),

        new LocalizationData(new [] {"カード並び方", "Rule of order"}),
        new LocalizationData(new [] {
            "場には4つの列があり、小さい順にカードが左から並んでいます。",
            "4 rows on layout, cards on row are placed from the left in ascending order."}),
        new LocalizationData(new [] {
            "プレイヤーが場に出したカードは、\n数字の一番小さいカードから順番に、各列の後ろに追加していきます。",
            "Player cards are added to the end of row from the smallest card in order."}),
        new LocalizationData(new [] {
            "追加するカードは「数字がより小さく、\n一番数字の近いカード」が最後尾になっている列に追加されます。",
            "The row which a player card added should have the card on the end which is the smallest with other rows and the closest with the player card."}),
        new LocalizationData(new [] {
            "4人のプレイヤーでの対戦を考えてみましょう。\n例えば、それぞれ「11」「50」「101」「104」を場に出したとします。",
            "For example, 4 players led the cards(11, 50, 101, 104) on layout."}),
        new LocalizationData(new [] {
            "小さい数字から「11」「50」「101」をカード列に追加すると、\n「104」を追加した際に6枚目となります。",
            "The cards(11, 50, 101) was added to rows in ascending order, but 104 can't add the row because it is 6th card."}),
        new LocalizationData(new [] {
            "この時「77」「80」「86」「93」「101」の列を引取り、その列に「104」を置きます。\nそしてスコアに5枚分のマイナス点-11を追加します。",
            "The player who lead 104 take back the cards(77, 80, 86, 93, 101: -11 points) from the row, then add 104 to the row."}),
        new LocalizationData(new [] {
            "「104」まで追加すると、\n全カードの追加が終了したため、ターンを終了します。",
            "After all cards was added, players re-start to select the lead card from hands."}),
        new LocalizationData(new [] {
            "4人のプレイヤーがそれぞれ、\n「2」「14」「53」「60」を場に出した例を考えてみましょう。",
            "For another example, 4 players led the cards(2, 14, 53, 60)."}),
        new LocalizationData(new [] {
             "最も小さいカード「2」を場の列に追加する際、\nどのカード列の最後尾も「2」より大きい値となっています。\nこの時、「2」を出したプレイヤーは好きな列を選び、カードを引取ります。",
             "2, The smallest card on player's one is smaller than any cards on the end of rows. So, player led 2 should select the row and take back the cards."}),
        new LocalizationData(new [] {
             "カードを引取ったため、スコアのポイントを引取った値に合わせて更新します。\nその後、引取った列の場所に「2」を置き、新しい列とします。",
             "As player took back the cards, add minus points. and  2 was added to the empty row."}),
        new LocalizationData(new [] {
             "その後、2番目に小さい「14」「53」「60」を列に追加してきます。\nもし、6枚目に並べられた場合、列を引取りスコアを更新します。",
             "Other cards(14, 53, 60) also are added to the rows. If any cards are 6th, player should take back the caards and update score."}),

        new LocalizationData(new [] {"ターン", "Turn"}),
        new LocalizationData(new [] {"設定", "Settings"}),
        new LocalizationData(new [] {"プレイスピード", "Play speed"}),
        new LocalizationData(new [] {"ホームに戻る", "Back home"}),
        new LocalizationData(new [] {"ゲーム終了", "Game End"}),
        new LocalizationData(new [] {"プレイ結果", "Result"}),

        new LocalizationData(new [] {"Ni", "Ni"}),
        new LocalizationData(new [] {"mm", "mm"}),
        new LocalizationData(new [] {"t!", "t!"}),

        new LocalizationData(new [] {"初期テキスト", "Text"})
    };

    /// <summary>
    /// The label's integer value is the index, so a label cast from an out-of-range int throws;
    /// lang indexes LocalizationData's array the same way.
    /// </summary>
    public static string GetText(LocalizationData.Lang lang, TextLabel label)
    {
        return s_textList[(int)label].GetText(lang);
    }
}
