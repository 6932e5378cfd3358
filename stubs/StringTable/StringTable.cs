// Stand-in for App.Text.StringTable. The table's strings are hidden in the product and are not
// restored here: each method returns its own name, which keeps the catalogs' keys distinct.
namespace App.Text
{
    public static class StringTable
    {
        public static string GetString0() => nameof(GetString0);
        public static string GetString1() => nameof(GetString1);
        public static string GetString2() => nameof(GetString2);
        public static string GetString3() => nameof(GetString3);
        public static string GetString4() => nameof(GetString4);
        public static string GetString5() => nameof(GetString5);
        public static string GetString6() => nameof(GetString6);
        public static string GetString7() => nameof(GetString7);
        public static string GetString8() => nameof(GetString8);
        public static string GetString9() => nameof(GetString9);
        public static string GetString10() => nameof(GetString10);
        public static string GetString11() => nameof(GetString11);
        public static string GetString12() => nameof(GetString12);
        public static string GetString13() => nameof(GetString13);
        public static string GetString14() => nameof(GetString14);
        public static string GetString15() => nameof(GetString15);
        public static string GetString16() => nameof(GetString16);
        public static string GetString17() => nameof(GetString17);
        public static string GetString18() => nameof(GetString18);
        public static string GetString19() => nameof(GetString19);
        public static string GetString20() => nameof(GetString20);
        public static string GetString21() => nameof(GetString21);
        public static string GetString22() => nameof(GetString22);
        public static string GetString23() => nameof(GetString23);
        public static string GetString24() => nameof(GetString24);
        public static string GetString25() => nameof(GetString25);
        public static string GetString26() => nameof(GetString26);
        public static string GetString27() => nameof(GetString27);
        public static string GetString28() => nameof(GetString28);
        public static string GetString29() => nameof(GetString29);
        public static string GetString30() => nameof(GetString30);
        public static string GetString31() => nameof(GetString31);
        public static string GetString32() => nameof(GetString32);
        public static string GetString33() => nameof(GetString33);
        public static string GetString34() => nameof(GetString34);
        public static string GetString35() => nameof(GetString35);
        public static string GetString36() => nameof(GetString36);
        public static string GetString37() => nameof(GetString37);
        public static string GetString38() => nameof(GetString38);
        public static string GetString39() => nameof(GetString39);
        public static string GetString40() => nameof(GetString40);
        public static string GetString41() => nameof(GetString41);
        public static string GetString42() => nameof(GetString42);
        public static string GetString43() => nameof(GetString43);
        public static string GetString44() => nameof(GetString44);
        public static string GetString45() => nameof(GetString45);
        public static string GetString46() => nameof(GetString46);
        public static string GetString47() => nameof(GetString47);
        public static string GetString48() => nameof(GetString48);
        public static string GetString49() => nameof(GetString49);
        public static string GetString50() => nameof(GetString50);
        public static string GetString51() => nameof(GetString51);
        public static string GetString52() => nameof(GetString52);
        public static string GetString53() => nameof(GetString53);
        public static string GetString54() => nameof(GetString54);
        public static string GetString55() => nameof(GetString55);
        public static string GetString56() => nameof(GetString56);
        public static string GetString57() => nameof(GetString57);
        public static string GetString58() => nameof(GetString58);
        public static string GetString59() => nameof(GetString59);
        public static string GetString60() => nameof(GetString60);
        public static string GetString61() => nameof(GetString61);
        public static string GetString62() => nameof(GetString62);
        public static string GetString63() => nameof(GetString63);
        public static string GetString64() => nameof(GetString64);
        public static string GetString65() => nameof(GetString65);
        public static string GetString66() => nameof(GetString66);
        public static string GetString67() => nameof(GetString67);
        public static string GetString68() => nameof(GetString68);
        public static string GetString69() => nameof(GetString69);
        public static string GetString70() => nameof(GetString70);
        public static string GetString71() => nameof(GetString71);
        public static string GetString72() => nameof(GetString72);
        public static string GetString73() => nameof(GetString73);
    }
}
