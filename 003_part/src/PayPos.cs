global using PayPos = PayPosCustom;
