CREATE TABLE IF NOT EXISTS profile (
    id integer,
    gold integer,
    ads_count integer,
    mission_day integer,
    accumulated_day integer,
    hunt_day integer
);
CREATE TABLE IF NOT EXISTS character (
    id integer primary key autoincrement,
    model_id text,
    blood real,
    attack_value real,
    defence_value real
);
