package shop.app;

import shop.model.Item;

public final class Main {
    static int count(String[] args) {
        int n = 0;
        for (String arg : args) {
            switch (arg) {
                case "a":
                case "b":
                    n++;
                    break;
                default:
                    n += arg.isEmpty() ? 0 : 2;
            }
        }
        return n;
    }

    public static void main(String... args) {
        System.out.println(new Item(args[0]).available() + count(args));
    }
}
