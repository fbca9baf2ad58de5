/*
 * Lets the user edit the stats of two simulated battle heroes through a form of text fields. Two
 * toggles choose which hero, A or B, the form works on by setting the shared state field.
 * OnBtnSave parses every field into that hero, derives skill combo values from neighbouring skill
 * ids, and builds skill objects for each skill id above zero. ShowInfo reads the same selected
 * hero back but writes only its total hp into ifQX. Awake must run first, because it finds every
 * control by name through the UICtrlPair component and hooks up the toggles.
 */
using UnityEngine;
using UnityEngine.UI;
using DraroTia.Battle;

public class BattleSimDlg : MonoBehaviour {
    private InputField ifQX;
    private InputField ifML;
    private InputField ifMLJJ;
    private InputField ifXG;
    private InputField ifGJ;
    private InputField ifHX;
    private InputField ifMZ;
    private InputField ifBing;
    private InputField ifDian;
    private InputField ifHuo;
    private InputField ifFY;
    private InputField ifSB;
    private InputField ifGD;
    private InputField ifHXKX;
    private InputField ifBingKX;
    private InputField ifDianKX;
    private InputField ifHuoKX;
    private InputField ifE1;
    private InputField ifE2;
    private InputField ifE3;
    private InputField ifE4;
    private InputField ifE5;
    private InputField ifE6;
    private InputField ifE7;
    private InputField ifE8;
    private InputField ifS1;
    private InputField ifS2;
    private InputField ifS3;
    private Toggle tgPlayer;
    private Toggle tgNPC;
    private Button btnSave;
    private Button btnClear;
    private Button btnCancel;
    private Button btnBattle;

    /// <summary>
    /// A and B are built once, with 0 and 1, and live as long as the dialog, so values saved into
    /// one hero stay while the user switches to the other.
    /// </summary>
    BattleHeroData A = new BattleHeroData(0);
    BattleHeroData B = new BattleHeroData(1);
    /// <summary>
    /// Chooses the hero that ShowInfo and OnBtnSave work on: 0 picks A and any other value picks B.
    /// It starts at 0, so A is chosen until a toggle changes it.
    /// </summary>
    int state; // 0:A; 1:B;


    void Awake() {
        UICtrlPair pair = GetComponent<UICtrlPair>();

        ifQX = pair.GetCtrlComponent<InputField>("ifQX");
        ifML = pair.GetCtrlComponent<InputField>("ifML");
        ifMLJJ = pair.GetCtrlComponent<InputField>("ifMLJJ");
        ifXG = pair.GetCtrlComponent<InputField>("ifXG");
        ifGJ = pair.GetCtrlComponent<InputField>("ifGJ");
        ifHX = pair.GetCtrlComponent<InputField>("ifHX");
        ifMZ = pair.GetCtrlComponent<InputField>("ifMZ");
        ifBing = pair.GetCtrlComponent<InputField>("ifBing");
        ifDian = pair.GetCtrlComponent<InputField>("ifDian");
        ifHuo = pair.GetCtrlComponent<InputField>("ifHuo");
        ifFY = pair.GetCtrlComponent<InputField>("ifFY");
        ifSB = pair.GetCtrlComponent<InputField>("ifSB");
        ifGD = pair.GetCtrlComponent<InputField>("ifGD");
        ifHXKX = pair.GetCtrlComponent<InputField>("ifHXKX");
        ifBingKX = pair.GetCtrlComponent<InputField>("ifBingKX");
        ifDianKX = pair.GetCtrlComponent<InputField>("ifDianKX");
        ifHuoKX = pair.GetCtrlComponent<InputField>("ifHuoKX");
        ifE1 = pair.GetCtrlComponent<InputField>("ifE1");
        ifE2 = pair.GetCtrlComponent<InputField>("ifE2");
        ifE3 = pair.GetCtrlComponent<InputField>("ifE3");
        ifE4 = pair.GetCtrlComponent<InputField>("ifE4");
        ifE5 = pair.GetCtrlComponent<InputField>("ifE5");
        ifE6 = pair.GetCtrlComponent<InputField>("ifE6");
        ifE7 = pair.GetCtrlComponent<InputField>("ifE7");
        ifE8 = pair.GetCtrlComponent<InputField>("ifE8");
        ifS1 = pair.GetCtrlComponent<InputField>("ifS1");
        ifS2 = pair.GetCtrlComponent<InputField>("ifS2");
        ifS3 = pair.GetCtrlComponent<InputField>("ifS3");

        tgPlayer = pair.GetCtrlComponent<Toggle>("tgPlayer");
        tgNPC = pair.GetCtrlComponent<Toggle>("tgNPC");

        // Only a toggle turning on changes state, and the off event is ignored, so state follows
        // whichever toggle was switched on last.
        tgPlayer.onValueChanged.AddListener(
            (isOn) => {
                if(isOn) {
                    state = 0;
                }
            }
        );
        tgNPC.onValueChanged.AddListener(
            (isOn) => {
                if(isOn) {
                    state = 1;
                }
            }
        );

    }

    void ShowInfo() {
        // Uses the same selection rule as OnBtnSave, so the value shown belongs to the hero that
        // was last saved for the current state.
        BattleHeroData hero = (state == 0) ? A : B;

        ifQX.text = hero.totalhp.ToString();
    }

    void OnBtnSave() {
        BattleHeroData hero = (state == 0) ? A : B;

        // int.TryParse writes 0 when the text is empty or not a whole number, so a blank or
        // invalid box sets that stat to 0 instead of keeping the old value.
        int.TryParse(ifQX.text, out hero.hp);
        // Saving always returns the hero to full health, because total hp is copied from the hp
        // just parsed.
        hero.totalhp = hero.hp;
        int.TryParse(ifGJ.text, out hero.attack);
        int.TryParse(ifFY.text, out hero.defend);
        int.TryParse(ifBing.text, out hero.agi);
        int.TryParse(ifDian.text, out hero.str);
        int.TryParse(ifHuo.text, out hero.mag);
        int.TryParse(ifML.text, out hero.neili);
        int.TryParse(ifMLJJ.text, out hero.neiliid);
        int.TryParse(ifXG.text, out hero.quick);
        int.TryParse(ifMZ.text, out hero.hit);
        int.TryParse(ifSB.text, out hero.dodge);
        int.TryParse(ifGD.text, out hero.block);
        int.TryParse(ifHX.text, out hero.ctc);
        int.TryParse(ifHXKX.text, out hero.ctcp);
        int.TryParse(ifBingKX.text, out hero.weapon_resistance);
        int.TryParse(ifDianKX.text, out hero.surgery_resistance);
        int.TryParse(ifHuoKX.text, out hero.magic_resistance);

        int.TryParse(ifS1.text, out hero.skillid_1);
        int.TryParse(ifS2.text, out hero.skillid_2);
        int.TryParse(ifS3.text, out hero.skillid_3);
        // Combo values come from neighbouring skill pairs, 1 with 2 and 2 with 3, so they must be
        // computed after all three skill ids are parsed. The second pair passes 0.8f where the
        // first passes 1.0f.
        hero.skillcombo_2 = BattleCalc.CalcSkillProb(hero.skillid_1, hero.skillid_2, 1.0f);
        hero.skillcombo_3 = BattleCalc.CalcSkillProb(hero.skillid_2, hero.skillid_3, 0.8f);

        // When a slot's id is 0 or below, which includes unparseable text, that slot's cost and
        // skill object are left as they were after any earlier save.
        if (hero.skillid_1 > 0) {
            hero.skillcost_1 = hero.sInfo1.vitality;
            // SkillFactory builds the skill object from the slot's script together with the id
            // just parsed.
            hero.skill1 = SkillFactory.Instance.CreateSkill(hero.sInfo1.script, hero.skillid_1);
        }
        if (hero.skillid_2 > 0) {
            hero.skillcost_2 = hero.sInfo2.vitality;
            hero.skill2 = SkillFactory.Instance.CreateSkill(hero.sInfo2.script, hero.skillid_2);
        }
        if (hero.skillid_3 > 0) {
            hero.skillcost_3 = hero.sInfo3.vitality;
            hero.skill3 = SkillFactory.Instance.CreateSkill(hero.sInfo3.script, hero.skillid_3);
        }


    }



}
