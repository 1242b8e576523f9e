package app;

public class Main {
    int count;
}
